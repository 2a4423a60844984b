/*
 * Windows Forms window that hosts the WPF StyleManager control so that a Forms-based caller can
 * show it. The ElementHost is docked to fill the client area, and it receives the control as its
 * child after the designer layout runs.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace ZalteTra.StyleManager
{
    public class StyleManagerContainer : Form
    {
        ElementHost host = new System.Windows.Forms.Integration.ElementHost();
        System.Windows.Controls.UserControl child = new StyleManager();

        public StyleManagerContainer()
        {
            InitializeComponent();
            host.Dock = System.Windows.Forms.DockStyle.Fill;
            // Assigning Child places the WPF control inside the Forms control tree.
            host.Child = child;
            Controls.Add(host);
        }

        // Required designer variable.
        private IContainer components = null;

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Name = "Style Manager";
            Text = "Style Manager";
            ResumeLayout(false);
        }
        #endregion
    }
}
