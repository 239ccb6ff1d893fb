/*
 * Lets the user pick one value from a list of captioned pairs. UpdateList binds the pairs so that
 * each Key is shown and selection yields the Value. The current choice is kept in _lastValue,
 * which the selection-changed handler keeps up to date and which alone decides validity. The Value
 * setter selects the matching pair while SupressUpdateStatus is raised, or clears the choice when
 * no pair matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties
{
    public class ComboRulePropertyView<TValue> : BaseRulePropertyView<TValue> where TValue : class
    {
        #region Constants
        private const string KVP_KEY_FIELD = "Key";
        private const string KVP_VALUE_FIELD = "Value";
        #endregion
        
        #region Fields
        private ComboBox _valuesComboBox;
        /// <summary>
        /// Value of the current selection, or null when nothing is selected or the list is empty.
        /// Both Value and ValidateValue read it.
        /// </summary>
        private TValue _lastValue;
        #endregion

        #region Initialization

        private void InitializeComponent()
        {
            this._valuesComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _valuesComboBox
            // 
            this._valuesComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this._valuesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._valuesComboBox.FormattingEnabled = true;
            this._valuesComboBox.Location = new System.Drawing.Point(23, 21);
            this._valuesComboBox.Name = "_valuesComboBox";
            this._valuesComboBox.Size = new System.Drawing.Size(234, 24);
            this._valuesComboBox.TabIndex = 2;
            // 
            // ComboRulePropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._valuesComboBox);
            this.Name = "ComboRulePropertyView";
            this.Size = new System.Drawing.Size(277, 51);
            this.Controls.SetChildIndex(this._valuesComboBox, 0);
            this.ResumeLayout(false);

        }

        #endregion

        #region Public properties

        public override string TextValue
        {
            get 
            {
                // Returns the caption of the selected pair, not its value, or an empty string when
                // nothing is selected.
                return _valuesComboBox.SelectedItem == null ? string.Empty : ((KeyValuePair<string, TValue>)_valuesComboBox.SelectedItem).Key;
            }
        }
        
        public override TValue Value
        {
            get
            {
                return _lastValue;
            }
            set
            {
		        if (_valuesComboBox.SelectedValue != null && _valuesComboBox.SelectedValue.Equals(value))
			        return;

		        if(value != null)
                {
			        // Searching for the corresponding item in the ComboBox.
			        foreach (KeyValuePair<string, TValue> kvp in _valuesComboBox.Items)
			        {
				        if(kvp.Value.Equals(value))
				        {
					        // The selection-changed handler, which updates _lastValue, runs while
					        // the flag is raised.
					        SupressUpdateStatus = true;
					        _valuesComboBox.SelectedItem = kvp;
					        SupressUpdateStatus = false;
					        return;
				        }
			        }
                }

		        // A null value skips the search. When _lastValue is already null, the setter
		        // leaves everything unchanged.
		        if(_lastValue != null) // The corresponding item can not found in the list. Resetting into the default value.
		        {
			        SupressUpdateStatus = true;
			        
                    // Clearing both the selection and _lastValue makes ValidateValue fail, so
                    // validity and editing status are recomputed here.
                    _valuesComboBox.SelectedItem = _lastValue = null;
			        
                    UpdateIsValid();
			        UpdateEditingStatus();

			        SupressUpdateStatus = false;
		        }
            }
        }
        
        #endregion

        #region Initialization

        public ComboRulePropertyView(bool optional = false)
        {
            InitializeComponent();
        
            _valuesComboBox.SelectedValueChanged += valuesComboBox_SelectedValueChanged;
            _valuesComboBox.Items.Clear();

            IsOptional = optional;
            UpdateIsValid();
        }

        #endregion

        #region Public methods

        public void UpdateList(IList<KeyValuePair<string, TValue>> values)
        {
            SupressUpdateStatus = true;

            _valuesComboBox.DataSource = values;
            // Key and Value are KeyValuePair property names, so the list shows captions while
            // SelectedValue yields the paired TValue.
            _valuesComboBox.DisplayMember = KVP_KEY_FIELD;
            _valuesComboBox.ValueMember = KVP_VALUE_FIELD;

            setDropDownListWidth();

            // _lastValue is read straight from the bound selection so it matches the new list even
            // while status updates are suppressed.
            _lastValue = _valuesComboBox.SelectedValue == null ? null : _valuesComboBox.SelectedValue as TValue;

            UpdateIsValid();
            UpdateEditingStatus();

            SupressUpdateStatus = false;
        }

        #endregion
        
        #region Public properties

        public IEnumerable<TValue> Values
        {
            get
            {
                IEnumerable<KeyValuePair<string, TValue>> kvpList = _valuesComboBox.Items.OfType<KeyValuePair<string, TValue>>();
                return kvpList.Select(item => item.Value);
            }
        }



        #endregion
        
        #region Overridden methods

        protected override bool ValidateValue()
        {
            return _lastValue != null;
        }
        
        #endregion
        
        #region Helpers

        private void setDropDownListWidth()
        {
            // Width in pixels of the widest caption, measured with the combo's font.
            // DefaultIfEmpty turns an empty list into 0 instead of letting Max throw, and 0 then
            // becomes the minimum width of 1.
            int maxWidth = _valuesComboBox.Items.OfType<KeyValuePair<string, TValue>>()
                                               .Select(item => TextRenderer.MeasureText(item.Key, _valuesComboBox.Font).Width)
                                               .DefaultIfEmpty(0)
                                               .Max();
            _valuesComboBox.DropDownWidth = (maxWidth > 0) ? maxWidth : 1;
        } 

        #endregion

        #region UI event handlers

        private void valuesComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            TValue newValue = _valuesComboBox.SelectedValue as TValue;
            // This is a reference comparison: only a different object updates _lastValue,
            // revalidates and raises the value-changed notification.
            if(_lastValue != newValue)
            {
                _lastValue = newValue;
                UpdateIsValid();
                OnPropertyValueChanged();
                UpdateEditingStatus();
            }
        }
        
        #endregion
    }
}
