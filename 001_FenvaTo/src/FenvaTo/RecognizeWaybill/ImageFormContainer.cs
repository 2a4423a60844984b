/*
 * Displays one image file in a resizable form. The constructor points a picture box that fills the
 * client area at the file path, and the box then loads the image from that location and scales it
 * to the window.
 */
using System.Windows.Forms;

namespace FenvaTo.RecognizeWaybill
{
    /// <summary>
    /// Shows one scan's picture, scaled to fit the window.
    /// </summary>
    public class ImageFormContainer : Form
    {
        private System.ComponentModel.IContainer components = null;
        PictureBox pictureBox = new PictureBox();

        public ImageFormContainer(string filePath)
        {
            InitializeComponent();

            pictureBox.Dock = DockStyle.Fill;
            // Zoom fits the whole image inside the box and keeps its aspect ratio.
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.ImageLocation = filePath;

            Controls.Add(pictureBox);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 600);
            Name = "ImageFormContainer";
            Text = "查看图片";
            ResumeLayout(false);
        }
    }
}
