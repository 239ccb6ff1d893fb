using DRAREREX.Framework.UI.GraphicControls;
using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public partial class AttentionFormattingArchiveVolumes
	{
		/// <summary>
		/// مولفه ویرایشگر
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// غیرفعال کردن منابع استفاده شده
		/// </summary>
		/// <param name="disposing">وضعیت حذف کردن</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// مقدار دهی اولیه کنترل
		/// </summary>
		private void InitializeComponent()
		{
			this.txtBoxOutput = new System.Windows.Forms.TextBox();
			this.lblWarningMessage = new System.Windows.Forms.Label();
			this.chkBoxConfirmAgreement = new CustomCheckBox();
			this.btnFormat = new System.Windows.Forms.Button();
			this.btnDenyFormat = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// txtBoxOutput
			//
			this.txtBoxOutput.Location = new System.Drawing.Point(20, 20);
			this.txtBoxOutput.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.txtBoxOutput.Name = "txtBoxOutput";
			this.txtBoxOutput.Multiline = true;
			this.txtBoxOutput.Size = new System.Drawing.Size(425, 60);
			this.txtBoxOutput.ReadOnly = true;
			this.txtBoxOutput.TabIndex = 0;
			//
			// lblWarningMessage
			//
			this.lblWarningMessage.AutoSize = false;
			this.lblWarningMessage.Font = FontFactory.MakeShortSpaceFont(12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.lblWarningMessage.ForeColor = Color.Red;
			this.lblWarningMessage.Location = new System.Drawing.Point(26, 80);
			this.lblWarningMessage.Name = "lblWarningMessage";
			this.lblWarningMessage.Size = new System.Drawing.Size(400, 50);
			this.lblWarningMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblWarningMessage.TabIndex = 2;
			//
			// chkBoxConfirmAgreement
			//
			this.chkBoxConfirmAgreement.AutoSize = false;
			this.chkBoxConfirmAgreement.Font = FontFactory.MakeShortSpaceFont(12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.chkBoxConfirmAgreement.Location = new System.Drawing.Point(22, 120);
			this.chkBoxConfirmAgreement.Name = "chkBoxConfirmAgreement";
			this.chkBoxConfirmAgreement.Size = new System.Drawing.Size(400, 50);
			this.chkBoxConfirmAgreement.TabIndex = 3;
			this.chkBoxConfirmAgreement.UseVisualStyleBackColor = true;
			this.chkBoxConfirmAgreement.CheckedChanged += new System.EventHandler(this.chkBoxConfirmAgreement_CheckedChanged);
			//
			// btnFormat
			//
			this.btnFormat.Font = FontFactory.MakeShortSpaceFont(12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.btnFormat.Location = new System.Drawing.Point(145, 174);
			this.btnFormat.Name = "btnFormat";
			this.btnFormat.Size = new System.Drawing.Size(150, 40);
			this.btnFormat.TabIndex = 4;
			this.btnFormat.UseVisualStyleBackColor = true;
			this.btnFormat.Click += new System.EventHandler(this.btnFormat_Click);
			//
			// btnDenyFormat
			//
			this.btnDenyFormat.Font = FontFactory.MakeShortSpaceFont(12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.btnDenyFormat.Location = new System.Drawing.Point(304, 174);
			this.btnDenyFormat.Name = "btnDenyFormat";
			this.btnDenyFormat.Size = new System.Drawing.Size(150, 40);
			this.btnDenyFormat.TabIndex = 5;
			this.btnDenyFormat.UseVisualStyleBackColor = true;
			this.btnDenyFormat.Click += new System.EventHandler(this.btnDenyFormat_Click);
			//
			// AttentionFormattingArchiveVolumes
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(463, 226);
			this.Controls.Add(this.btnDenyFormat);
			this.Controls.Add(this.btnFormat);
			this.Controls.Add(this.chkBoxConfirmAgreement);
			this.Controls.Add(this.lblWarningMessage);
			this.Controls.Add(this.txtBoxOutput);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(469, 250);
			this.Name = "AttentionFormattingArchiveVolumes";
			this.Text = "AttentionFormattingArchiveVolumes";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.TextBox txtBoxOutput;
		private System.Windows.Forms.Label lblWarningMessage;
		private CustomCheckBox chkBoxConfirmAgreement;
		private System.Windows.Forms.Button btnFormat;
		private System.Windows.Forms.Button btnDenyFormat;
	}
}
