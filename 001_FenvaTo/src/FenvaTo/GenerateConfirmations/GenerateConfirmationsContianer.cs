/*
 * Shows the GenerateConfirmationsForm WPF control inside a WinForms window. The control and an
 * ElementHost are created as fields, the constructor sets the window's size and title first, then
 * docks the host to fill the client area and places the control inside it.
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace FenvaTo.GenerateConfirmations
{
    public class GenerateConfirmationsContianer : Form
    {
        private System.ComponentModel.IContainer components = null;
        ElementHost elementHost = new();
        GenerateConfirmationsForm myWpfCon = new();
        public GenerateConfirmationsContianer()
        {
            InitializeComponent(); // 调用原始初始化代码

            // 2. 配置ElementHost
            elementHost.Dock = DockStyle.Fill;
            elementHost.Child = myWpfCon;

            // 3. 添加到Form的Controls集合
            Controls.Add(elementHost);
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
            ClientSize = new System.Drawing.Size(1232, 581);
            Name = "GenerateConfirmationsContianer";
            Text = "函证识别处理";
            ResumeLayout(false);
        }
    }
}
