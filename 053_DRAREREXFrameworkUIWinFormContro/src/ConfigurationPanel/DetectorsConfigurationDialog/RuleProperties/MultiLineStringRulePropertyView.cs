/*
 * Edits a string rule property in a multi-line text box whose text is the property value itself,
 * so Value and TextValue both read it directly. Every text change, typed or set in code,
 * revalidates, raises the property-changed notification and updates the editing status. Sets made
 * through Value raise SupressUpdateStatus for the length of the assignment.
 */
using System;
using System.Windows.Forms;


namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties
{
    /// <summary>
    /// Class implements description of rule parameter value as a string.
    /// Also this class represents PROPERTIES VIEW in Automatic Rules.
    /// </summary>
    public partial class MultiLineStringRulePropertyView : BaseRulePropertyView<string>
    {   
        /// <summary>
        /// MultiLineStringRulePropertyView
        /// </summary>
        public MultiLineStringRulePropertyView()
        {
            InitializeComponent();
            _textTextBox.TextChanged+=textTextBox_TextChanged;
        }

        /// <summary>
        /// MultiLineStringRulePropertyView
        /// </summary>
        public MultiLineStringRulePropertyView(string text = null, bool optional = false):this()
        {
            // With a null text the box stays empty; UpdateIsValid runs in every case after
            // IsOptional is set, so the first state uses the final optional flag.
            if (text != null)
            {
                Value= text;
            }
            IsOptional = optional;
            UpdateIsValid();
        }

        #region Overrides of BaseRulePropertyView<string>
        public override string TextValue
        {
            get { return _textTextBox.Text; }
        }

        /// <summary>
        /// Property value.
        /// </summary>
        public override string Value
        {
            get { return _textTextBox.Text; }

            set
            {
                // Equal text skips both the assignment and the check; otherwise TextChanged runs
                // its handler inside the suppression window, and validity is then computed once
                // more.
                if (_textTextBox.Text != value)
                {
                    SupressUpdateStatus = true;
                    _textTextBox.Text = value;
                    SupressUpdateStatus = false;
                    UpdateIsValid();
                }
            }
        }

        protected override bool ValidateValue()
        {
            // Null or empty text is invalid; whitespace alone counts as a value.
            return !string.IsNullOrEmpty(Value);
        }
      
        #endregion

        private void textTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateIsValid();
            OnPropertyValueChanged();
            UpdateEditingStatus(true);
        }
    }
}
