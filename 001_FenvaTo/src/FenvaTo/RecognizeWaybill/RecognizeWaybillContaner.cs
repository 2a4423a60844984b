/*
 * Wraps the RecognizeWaybill WPF control in a WinForms window, using the same pattern as the other
 * container. Field initializers build the host and the control, InitializeComponent sizes and
 * titles the window, and the constructor then docks the host to fill the client area and adds it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Forms.Integration;

namespace FenvaTo.RecognizeWaybill
{
    public class RecognizeWaybillContaner : Form
    {
        private System.ComponentModel.IContainer components = null;
        ElementHost elementHost = new ElementHost();
        RecognizeWaybill myWpfCon = new RecognizeWaybill();
        public RecognizeWaybillContaner()
        {
            InitializeComponent(); // 调用原始初始化代码

            // 2. 配置ElementHost
            elementHost.Dock = DockStyle.Fill;
            // The control appears only after it is set as the host's Child and the host is added
            // to Controls. Both steps are needed.
            elementHost.Child = myWpfCon;

            // 3. 添加到Form的Controls集合
            this.Controls.Add(elementHost);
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "RecognizeWaybillContaner";
            this.Text = "运单识别";
            this.ResumeLayout(false);
        }
    }
}
