/*
 * Pairs any value with display text and tracks checked and enabled flags. Each flag's setter
 * raises its event through CallHelper.Call only when the stored value actually changes. ToString
 * returns Text, so a list control that shows items by ToString shows this text.
 */
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.WinFormControls
{
	public class CheckedListBoxItem
	{
		private bool _checked;
		private bool _enabled = true;

		public CheckedListBoxItem(object value, String text, bool isChecked = false, bool isEnabled = true)
		{
			// The backing fields are written directly, so building an item never raises
			// CheckedChanged or EnableChanged.
			Text = text;
			Value = value;
			_checked = isChecked;
			_enabled = isEnabled;
		}

        public event EventHandler EnableChanged;
		public event EventHandler CheckedChanged;

		public object Value { get; set; }

		public String Text { get; set; }

		public bool Checked
		{
			get { return _checked; }
			set
			{
				// Assigning the value already held returns here, so repeated assignments never
				// fire CheckedChanged.
				if (_checked == value) return;

				_checked = value;
				onCheckedChanged();
			}
		}

		public bool IsEnable
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;

				_enabled = value;
				onEnableChanged();
			}
		}

		public override string ToString()
		{
			return Text;
		}

		private void onCheckedChanged()
		{
			CallHelper.Call(this, CheckedChanged);
		}

		private void onEnableChanged()
		{
			CallHelper.Call(this, EnableChanged);
		}
	}
}
