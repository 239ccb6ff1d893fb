using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog
{
	/// <summary>
	/// Lets the hot key grid's text box take a key or button pressed on the edited device: the pressed code's text
	/// replaces the box's text, which the grid then stores. It lets go of the device when disposed or when the
	/// settings form closes.
	/// </summary>
	public sealed class HkEditingTextBoxWrapper : IDisposable
	{
		private readonly System.Windows.Forms.TextBox _textBox;
		private readonly IHotKeyDevice _device;
		private readonly Form _form;

		public HkEditingTextBoxWrapper(System.Windows.Forms.TextBox textBox, IHotKeyDevice device)
		{
			_textBox = textBox;
			_device = device;
			if (_device != null)
				_device.HotKeyPressed += device_HotKeyPressed;
			_form = textBox.FindForm();
			if (_form != null)
				_form.FormClosing += form_FormClosing;
		}

		public void Dispose()
		{
			if (_device != null)
				_device.HotKeyPressed -= device_HotKeyPressed;
			if (_form != null)
				_form.FormClosing -= form_FormClosing;
		}

		private void device_HotKeyPressed(object sender, DataEventArgs<IHotKeyCode> e)
		{
			// Devices report from their own threads; the box is written on its UI thread.
			if (_textBox.IsDisposed)
				return;
			if (_textBox.InvokeRequired)
				_textBox.BeginInvoke(new Action(() => _textBox.Text = e.Data?.ToString()));
			else
				_textBox.Text = e.Data?.ToString();
		}

		private void form_FormClosing(object sender, FormClosingEventArgs e)
		{
			Dispose();
		}
	}
}
