#region Using directives

using System.Windows.Forms;
using System.Drawing;

#endregion
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
	partial class VideoPreview
	{

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._qualitySelector = new TabPanel();

			this._qualitySelector.SuspendLayout();
			this.SuspendLayout();

			//
			// _qualitySelector
			//
			this._qualitySelector.Dock = System.Windows.Forms.DockStyle.Top;
			this._qualitySelector.Location = new System.Drawing.Point(0, 0);
			this._qualitySelector.Name = "_tableLayoutPanel";
			this._qualitySelector.Borders = BorderOptions.Bottom;
			this._qualitySelector.TabIndex = 3;
			//
			// VideoPreview
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this._qualitySelector);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "VideoPreview";
			this.Size = new System.Drawing.Size(436, 283);
			this._qualitySelector.ResumeLayout(false);
			this._qualitySelector.PerformLayout();
			this.ResumeLayout(false);
		}

		private TabPanel _qualitySelector;
		private System.Windows.Forms.ToolTip _toolTip;
	}
}
