/*
 * Edits a free-text rule property through one text box whose text is the property's Value. Each
 * edit revalidates, raises the value-changed notification and updates the editing status. The text
 * must be non-empty unless the view is optional.
 */
using System;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties
{
    public class StringRulePropertyView : BaseRulePropertyView<string>
    {
        #region Private data structures

        private System.Windows.Forms.TextBox _valueTextBox;

        #endregion
        
        #region Public properties

        public override string TextValue
        {
            get 
            {
                return _valueTextBox.Text;
            }
        }
        public override string Value
        {
            get
            {
                return _valueTextBox.Text;
            }
            set
            {
                if (_valueTextBox.Text != value)
                {
                    // A programmatic set runs the TextChanged handler while SupressUpdateStatus is
                    // raised, then revalidates once the flag is lowered.
                    SupressUpdateStatus = true;

                    _valueTextBox.Text = value; 
                    
                    SupressUpdateStatus = false;
                    UpdateIsValid();
                }
            }
        }
        
        #endregion

        #region Constructionn

        /// <summary>
        /// Chains to the two-parameter constructor with no value and optional set to false.
        /// </summary>
        public StringRulePropertyView() : this(null)
        {
        }


        // value == null means no change in value and validity.
        public StringRulePropertyView(string value = null, bool optional = false)
        {
            InitializeComponent();

            _valueTextBox.TextChanged += valueTextBox_TextChanged;

            // A null value leaves the box empty, so validity comes from the UpdateIsValid call
            // below.
            if (value != null)
            {
                Value = value;
            }

            IsOptional = optional;
            DefaultValue = string.Empty;
            UpdateIsValid();
        }

        #endregion
        
        #region Overridden methods

        protected override bool ValidateValue()
        {
            // Example: with IsOptional false, empty or null text is invalid, and any single
            // character makes it valid.
            return IsOptional || !string.IsNullOrEmpty(Value);
        }
        
        #endregion
        
        #region UI event handlers

        void valueTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateIsValid();
            OnPropertyValueChanged();
            UpdateEditingStatus();
        }
        
        #endregion
        
        #region Initialization

        private void InitializeComponent()
        {
            this._valueTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _valueTextBox
            // 
            this._valueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._valueTextBox.Location = new System.Drawing.Point(23, 21);
            this._valueTextBox.Name = "_valueTextBox";
            this._valueTextBox.Size = new System.Drawing.Size(225, 24);
            this._valueTextBox.TabIndex = 2;
            // 
            // StringRulePropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._valueTextBox);
            this.Name = "StringRulePropertyView";
            this.Size = new System.Drawing.Size(277, 51);
            this.Controls.SetChildIndex(this._valueTextBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
