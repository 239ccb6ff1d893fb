using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// فرم پیغام جذب آرشیوها
	/// </summary>
	public partial class AttentionFormattingArchiveVolumes : Form, IAttentionDialog
	{
		/// <summary>
		/// نمونه ساز کلاس
		/// </summary>
		/// <param name="outputText">تکست خروجی</param>
		public AttentionFormattingArchiveVolumes(string outputText, bool doublecheck = true)
		{
			InitializeComponent();

			// With doublecheck the tick box is shown and Format stays disabled until it is ticked;
			// without it Format is usable at once.
			this.chkBoxConfirmAgreement.Visible = doublecheck;
			this.btnFormat.Enabled = !doublecheck;
			this.btnDenyFormat.Enabled = true;

			// Starts as No; only the Format button sets Yes.
			this.DialogResult = DialogResult.No;

			// Applied first so the colours set below override the shared appearance.
			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
			lblWarningMessage.ForeColor = Color.Red;
			txtBoxOutput.BackColor = this.BackColor;
			txtBoxOutput.BorderStyle = BorderStyle.None;
			txtBoxOutput.Text = outputText;
			// Adds a vertical scroll bar only when the text is taller than the box.
			if (txtBoxOutput.CreateGraphics().MeasureString(txtBoxOutput.Text, txtBoxOutput.Font).Height > txtBoxOutput.Height)
			{
				txtBoxOutput.ScrollBars = ScrollBars.Vertical;
			}

			localizeControlsText();

			this.CenterToScreen();
		}

		/// <summary>
		/// کنترل مقداردهی کنترل ها
		/// </summary>
		/// <param name="e">ورودی ایونت</param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Focus goes to the deny button so a stray Enter does not start formatting.
			this.btnDenyFormat.Focus();

			// Clears the selection so the output text is not shown highlighted.
			this.txtBoxOutput.SelectionLength = 0;
		}

		private void localizeControlsText()
		{
			lblWarningMessage.Text = LocalizableResources.StringResources.AttentionFormattingArchiveVolumes_WarningMessageText;
			chkBoxConfirmAgreement.Text = LocalizableResources.StringResources.AttentionFormattingArchiveVolumes_ConfirmAgreementText;
			btnFormat.Text = LocalizableResources.StringResources.AttentionFormattingArchiveVolumes_FormatText;
			btnDenyFormat.Text = LocalizableResources.StringResources.AttentionFormattingArchiveVolumes_DenyFormatText;
			this.Text = LocalizableResources.StringResources.AttentionFormattingArchiveVolumes_Caption;
		}

		/// <summary>
		/// کنترل تغییر چک باکس
		/// </summary>
		/// <param name="sender">فرستنده</param>
		/// <param name="e">ورودی ایونت</param>
		private void chkBoxConfirmAgreement_CheckedChanged(object sender, EventArgs e)
		{
			// Format follows the tick box, so unticking disables it again.
			this.btnFormat.Enabled = this.chkBoxConfirmAgreement.Checked;
		}

		/// <summary>
		/// کنترل فشردن دکمه جذب آرشیو
		/// </summary>
		/// <param name="sender">فرستنده</param>
		/// <param name="e">ورودی ایونت</param>
		private void btnFormat_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		/// <summary>
		/// کنترل فشردن دکمه عدم جذب آرشیو
		/// </summary>
		/// <param name="sender">فرستنده</param>
		/// <param name="e">ورودی ایونت</param>
		private void btnDenyFormat_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.No;
			this.Close();
		}
	}
}
