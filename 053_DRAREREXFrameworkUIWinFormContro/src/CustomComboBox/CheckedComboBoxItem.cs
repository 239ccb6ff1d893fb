/*
 * A list entry that holds display text, an arbitrary tag and checked and enabled flags. Each flag
 * raises its change event only when its value really changes. ToString returns the text, so list
 * controls display it.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.CheckedComboBox;

namespace DRAREREX.Framework.UI.WinFormControls.CustomComboBox
{
    public class CheckedComboBoxItem : ICheckedComboBoxItem
    {
        private bool _isEnable;
        private bool _checked;

        public CheckedComboBoxItem(string text, object tag)
        {
            Text = text;
            Tag = tag;
            // Assigning through the property raises EnableChanged, because the field starts false,
            // but no handler can be attached yet inside the constructor.
            IsEnable = true;
        }

        public event EventHandler EnableChanged;
        public event EventHandler CheckedChanged;

        public object Tag { get; set; }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Assigning the current value is ignored, so repeated assignments raise no event.
                if (_checked != value)
                {
                    _checked = value;
                    onCheckedChanged();
                }
            }
        }

        public string Text
        {
            get;
            set;
        }

        public string FirstName
        {
            get;
            set;
        }

        public bool IsEnable
        {
            get { return _isEnable; }
            set
            {
                if (_isEnable != value)
                {
                    _isEnable = value;
                    onEnableChanged();
                }
            }
        }

        public override string ToString()
        {
            return Text;
        }

        private void onCheckedChanged()
        {
            CallHelper.Call(CheckedChanged, this);
        }

        private void onEnableChanged()
        {
            CallHelper.Call(EnableChanged, this);
        }
    }
}
