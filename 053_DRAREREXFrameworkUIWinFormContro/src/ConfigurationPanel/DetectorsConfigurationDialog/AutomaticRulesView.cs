/*
 * Shows automatic rule views in a top-down scrolling flow panel, between a top panel with
 * handle-type and time-zone combo boxes and an add-rule button that always comes last.
 * ShowRulesRequested is wired straight to the button's Click. ShowRuleList fills a context menu
 * under the button, and each menu item raises CreateNewRuleRequested with its RuleType. Changing
 * either combo box updates the cached handle type and time zone and raises HandleTypeChanged,
 * except while SetRuleHandleType sets them in code. Each rule control is sized to the panel width
 * minus its margins and a reserved scroll-bar width, and is sized again when the client size
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    /// <summary>
    /// Automatic Rules VIEW implementation.
    /// </summary>
    [InvariantAppeareranceControlAttribute]
    public partial class AutomaticRulesView:ThemeableUserControl,IRulesView
    {
        /// <summary>
        /// Built by InitializeComponent but placed in _flowLayoutPanel only by the constructor and
        /// AddNewRules, so it scrolls with the rules as their first item.
        /// </summary>
        private Panel _topPanel;
        /// <summary>
        /// Replaced by ShowRuleList and reset to a new empty list by clearRules.
        /// </summary>
        private IList<RuleDescription> _rules;
        /// <summary>
        /// Cached by the combo box handlers and returned by GetRuleHandleType, which does not read
        /// the combo boxes.
        /// </summary>
        private RuleHandleType _ruleHandleType;
        private Guid _selectedTimeZone;
        /// <summary>
        /// True only inside SetRuleHandleType; the combo handlers still update the cached values
        /// then, and only the HandleTypeChanged notification is held back.
        /// </summary>
        private bool _suspendEventSending;

        /// <summary>
        /// Show new rule list request.
        /// </summary>
        public event EventHandler ShowRulesRequested
        {
            // Subscriptions go straight to the button's Click, so handlers receive the button as
            // sender, not this view.
            add { _addRuleButton.Click += value; }
            remove { _addRuleButton.Click -= value; }
        }

        /// <summary>
        /// Creates new automatic rule request.
        /// </summary>
        public event DataEventHandler<RuleType> CreateNewRuleRequested;

        /// <summary>
        /// Handle Type change event.
        /// </summary>
        public event EventHandler HandleTypeChanged;

        /// <summary>
        /// AutomaticRulesView
        /// </summary>
        public AutomaticRulesView()
        {
            InitializeComponent();
            // The top panel is added first and the button second, fixing the order that AddNewRule
            // and AddNewRules keep: top panel, rules, button.
            _flowLayoutPanel.Controls.Add(_topPanel);
            _flowLayoutPanel.Controls.Add(_addRuleButton);
            _rules=new List<RuleDescription>();
            _handleTypeLabel.Text = StringResources.AutomaticRule_Handle_TypeLabel;
            _timezoneLabel.Text = StringResources.AutomaticRule_Handle_TimezoneLabel;
            // Runs before the SelectedValueChanged handlers are attached, so the first selection
            // of Always neither updates _ruleHandleType nor raises HandleTypeChanged.
            UpdateHandleTypes(true, true);
            _handleTypeComboBox.SelectedValueChanged += handleTypeComboBox_SelectedValueChanged;
            _timezoneComboBox.SelectedValueChanged += timezoneComboBox_SelectedValueChanged;
        }

        /// <summary>
        /// Update list of handle types
        /// </summary>
        public void UpdateHandleTypes(bool showRuleHandleTypeOnlyArmed, bool showRuleHandleTypeTimeZone)
        {
            _handleTypeComboBox.Items.Clear();
            // Always is the first item whatever the flags are, so the selection of index 0 below
            // always picks Always.
            _handleTypeComboBox.Items.Add( new ComboBoxItem(StringResources.AutomaticRule_Handle_OnAlways, RuleHandleType.Always));
            if (showRuleHandleTypeOnlyArmed)
            {
                _handleTypeComboBox.Items.Add(new ComboBoxItem(StringResources.AutomaticRule_Handle_OnProtectionOnly, RuleHandleType.OnlyArmed));
            }
            if (showRuleHandleTypeTimeZone)
            {
                _handleTypeComboBox.Items.Add(new ComboBoxItem(StringResources.AutomaticRule_Handle_OnTimezone, RuleHandleType.TimeZone));
            }
            _handleTypeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Set rule handle type
        /// </summary>
        public void SetRuleHandleType(RuleHandleType handleType,Guid selectedTimeZone)
        {
            _suspendEventSending = true;
            try
            {
                // Runs while the old handle type is still selected; setting SelectedItem next
                // fires the handle-type handler, which calls it again with the new type.
                updateTimeZoneEnableState();
                // The lookup item has an empty caption, so this matches an existing entry only
                // when ComboBoxItem equality compares the stored value.
                _handleTypeComboBox.SelectedItem = new ComboBoxItem(string.Empty, handleType);
                // Set after the handle type because a non-TimeZone type resets the time zone to
                // the blank first item; this order keeps the given time zone selected even in a
                // disabled box.
                _timezoneComboBox.SelectedItem = new ComboBoxItem(string.Empty, selectedTimeZone);
            }
            finally
            {
                // In finally so that an exception while selecting cannot leave notifications
                // switched off.
                _suspendEventSending = false;
            }


        }

        /// <summary>
        /// Get rule handle type
        /// </summary>
        public RuleHandleType GetRuleHandleType(out Guid selectedTimeZone)
        {
            selectedTimeZone = _selectedTimeZone;
            return _ruleHandleType;
        }

        /// <summary>
        /// Update list of time zones.
        /// </summary>
        public void SetTimezoneList(IEnumerable<Timezone> timezones)
        {
            _timezoneComboBox.Items.Clear();
            // The blank first item holds Guid.Empty; updateTimeZoneEnableState selects it whenever
            // the box is disabled, so handle types other than TimeZone report Guid.Empty.
            _timezoneComboBox.Items.Add(new ComboBoxItem(string.Empty, Guid.Empty));
            foreach (var timezone in timezones)
            {
                _timezoneComboBox.Items.Add(new ComboBoxItem(timezone.Name.Short, timezone.Id));
            }
        }

        /// <summary>
        /// Show list of rules
        /// </summary>
        public void ShowRuleList(IList<RuleDescription> rules)
        {
            // Clearing first stops menu items from piling up over repeated calls; it runs before
            // the null check, so a null argument still empties the menu.
            clearRules();
            _rules = Guard.ArgumentNotNull(rules, "rules");
            MenuItem menuItem;

            foreach (var rule in rules)
            {
                menuItem = _contextMenu.MenuItems.Add(rule.DisplayName);
                // The Tag carries the RuleType back to menuItem_Click; disabled rules stay listed
                // but cannot be chosen.
                menuItem.Tag = rule.RuleType;
                menuItem.Click += menuItem_Click;
                menuItem.Enabled = rule.IsEnable;
            }

            // The point is in button coordinates, so the menu opens at the button's bottom-left
            // corner.
            _contextMenu.Show(_addRuleButton, new Point(0, _addRuleButton.Height));
        }

        private void menuItem_Click(object sender, EventArgs e)
        {
           onCreateNewRuleRequested((RuleType)(sender as MenuItem).Tag);
        }

        /// <summary>
        /// Remove the rule from view.
        /// </summary>
        public void Remove(IRuleView ruleView)
        {
            // Null views, views without a control and controls not in the panel are all ignored.
            if (ruleView == null || ruleView.Control == null)
            {
                return;
            }
            if(_flowLayoutPanel.Controls.Contains(ruleView.Control))
            {
                // The scroll position is saved and restored so that removing a rule does not make
                // the list jump.
                int saveVerticalScroll = _flowLayoutPanel.VerticalScroll.Value;

                this.SuspendLayout();
                _flowLayoutPanel.SuspendLayout();
                _flowLayoutPanel.Controls.Remove(ruleView.Control);
                _flowLayoutPanel.VerticalScroll.Value = saveVerticalScroll;
                _flowLayoutPanel.ResumeLayout();
                this.ResumeLayout();
                _flowLayoutPanel.PerformLayout();
            }
        }

        /// <summary>
        /// Adds new rule to the view.
        /// </summary>
        public void AddNewRules(IEnumerable<IRuleView> ruleViews)
        {
            this.SuspendLayout();
            _flowLayoutPanel.SuspendLayout();
            // Clear also removes the top panel and the add button, which is why they are added
            // again here as the first and last controls.
            Clear();
            _flowLayoutPanel.Controls.Add(_topPanel);
            foreach (IRuleView rule in ruleViews)
            {
                addRule(rule);
            }
            _flowLayoutPanel.Controls.Add(_addRuleButton);
            _flowLayoutPanel.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Adds new rule to the view.
        /// </summary>
        public void AddNewRule(IRuleView ruleView)
        {
            this.SuspendLayout();
            _flowLayoutPanel.SuspendLayout();
            // The button is taken out and added back so that the new rule goes in above it.
            _flowLayoutPanel.Controls.Remove(_addRuleButton);
            addRule(ruleView);
            _flowLayoutPanel.Controls.Add(_addRuleButton);
            _flowLayoutPanel.ResumeLayout();
            this.ResumeLayout();
            // Scrolls to the bottom after layout resumes so that the new rule and the button come
            // into view.
            _flowLayoutPanel.VerticalScroll.Value = _flowLayoutPanel.VerticalScroll.Maximum;//scroll vertical to bottom of FlowLayout
            _flowLayoutPanel.PerformLayout();
        }

        private void addRule(IRuleView ruleView)
        {
            if (ruleView == null || ruleView.Control == null)
            {
                return;
            }
            // A control already in the panel is not added again and keeps its margin and size.
            if (!_flowLayoutPanel.Controls.Contains(ruleView.Control))
            {
                ruleView.Control.Margin = new Padding(10, 0, 10, 0);
                _flowLayoutPanel.Controls.Add(ruleView.Control);
                // Worked example: client width 300 with no scroll bar showing and a 17-pixel bar
                // width gives 283, minus the 20-pixel horizontal margin, so the rule is 263 wide.
                ruleView.Control.Size = new Size(getWidthWithoutScrollBar() - ruleView.Control.Margin.Horizontal, ruleView.Control.Height);
                ruleView.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
        }

        /// <summary>
        /// Clear view.
        /// </summary>
        public void Clear()
        {
            // Removes every control, the top panel and the add button included, and empties the
            // context menu.
            clearRules();
            _flowLayoutPanel.Controls.Clear();
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Skips resizing while the panel has no width, as it may when the control is minimised
            // or not yet laid out.
            if (_flowLayoutPanel.ClientSize.Width <= 0)
            {
                return;
            }
            // Covers the top panel and the add button too, so every item keeps the same right
            // edge.
            foreach (Control control in _flowLayoutPanel.Controls)
            {
                control.Width = getWidthWithoutScrollBar() - control.Margin.Horizontal;
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The flow panel fills the control, so it copies the applied back colour to keep the
            // skin's background visible.
            _flowLayoutPanel.BackColor = BackColor;
        }

       private void clearRules()
        {
            _rules = new List<RuleDescription>();
            _contextMenu.MenuItems.Clear();
        }

        private int getWidthWithoutScrollBar()
        {
            if (_flowLayoutPanel.ClientSize.Width <= 0)
            {
                return 0;
            }
            int width = _flowLayoutPanel.ClientSize.Width;
            // A visible bar is already left out of ClientSize; while it is hidden its width is
            // reserved anyway, so controls need not shrink when a bar appears.
            if (!_flowLayoutPanel.VerticalScroll.Visible)//if no scroll bars then it is needed to remove space for scroll bar
            {
                width -= SystemInformation.VerticalScrollBarWidth;
            }
            return width;
        }

        private void timezoneComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            var selectedItem = (_timezoneComboBox.SelectedItem as ComboBoxItem);
            // The box holds only ComboBoxItems with Guid values, the blank first item included, so
            // the cast holds for any selected entry.
            _selectedTimeZone = (Guid)selectedItem.Value;
            onHandleTypeChanged();
        }

        private void handleTypeComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            _ruleHandleType = getRuleHandleType();
            // May reset the time zone to the blank item, which fires the time-zone handler first;
            // moving away from TimeZone with a zone selected therefore raises HandleTypeChanged
            // twice.
            updateTimeZoneEnableState();
            onHandleTypeChanged();
        }

        private void updateTimeZoneEnableState()
        {
            // Enabled only for TimeZone; when disabled and the list is filled, the blank
            // Guid.Empty item is selected.
            _timezoneComboBox.Enabled = getRuleHandleType() == RuleHandleType.TimeZone;
            if (!_timezoneComboBox.Enabled && _timezoneComboBox.Items.Count > 0)
            {
                _timezoneComboBox.SelectedIndex = 0;
            }
        }

        private RuleHandleType getRuleHandleType()
        {
            var selectedItem = (_handleTypeComboBox.SelectedItem as ComboBoxItem);
            // Returns Always while nothing is selected, for example after Items.Clear.
            return selectedItem != null ? (RuleHandleType)selectedItem.Value : RuleHandleType.Always;
        }

        private void onHandleTypeChanged()
        {
            var handler = HandleTypeChanged;
            // Copying the delegate first keeps the null check and the call on the same subscriber
            // list.
            if (handler != null && !_suspendEventSending)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void onCreateNewRuleRequested(RuleType type)
        {
            // Not gated by _suspendEventSending, because only menu clicks lead here.
            var handler = CreateNewRuleRequested;
            if (handler != null)
            {
                handler(this, new DataEventArgs<RuleType>(type));
            }
        }
    }
}
