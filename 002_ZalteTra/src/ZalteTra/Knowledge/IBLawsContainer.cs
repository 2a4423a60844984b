/*
 * Windows Forms window that places the WPF IBLaws control in an ElementHost docked to fill the
 * form, so the WPF content resizes with the window; the form's name and caption come from
 * StringTable.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Resources2;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace ZalteTra.Knowledge
{
	public class IBLawsContainer : Form
	{
		private System.ComponentModel.IContainer components = null;

		private ElementHost elementHost1 = new ElementHost();

		private IBLaws uc = new IBLaws();

		public IBLawsContainer()
		{
			// Runs first so the form's size and scaling are set before the host is docked and
			// added.
			InitializeComponent();
			elementHost1.Dock = DockStyle.Fill;
			elementHost1.Child = uc;
			base.Controls.Add(elementHost1);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 15f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.BackgroundImageLayout = ImageLayout.None;
			base.ClientSize = new System.Drawing.Size(1073, 570);
			base.Name = StringTable.LoadString52();
			base.Text = StringTable.LoadString53();
			ResumeLayout(false);
		}
	}
}
