/*
 * Borderless form, kept out of the taskbar, that shows one control as a drop-down and hides rather
 * than closes. CloseDropDown records a result and hides. Escape or losing activation also hides
 * it, and deactivating with no OK recorded sets Canceled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
	public class DropDownForm : Form
	{
		private DialogResult _dialogResult;

		public DropDownForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			SuspendLayout();

			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromKnownColor(KnownColor.Control);
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			Name = "DropDownForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = "DropDownForm";
			
			ResumeLayout(false);
			PerformLayout();
		}

		public void SetControl(Control control)
		{
			control.Dock = DockStyle.Top;
			Controls.Add(control);

			// Keeps the form's height equal to the hosted control's height whenever that control
			// resizes.
			control.SizeChanged += (s, e) => Height = control.Height;
		}

		public bool Canceled { get; private set; }

		public void CloseDropDown(DialogResult result = DialogResult.OK)
		{
			_dialogResult = result;
			Hide();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
				Hide();
		}

		protected override void OnDeactivate(EventArgs e)
		{
			Owner = null;
			base.OnDeactivate(e);

			// _dialogResult starts as None, so deactivating before CloseDropDown(OK) counts as a
			// cancel.
			if (_dialogResult != DialogResult.OK)
				Canceled = true;

			Hide();
		}
	}
}
