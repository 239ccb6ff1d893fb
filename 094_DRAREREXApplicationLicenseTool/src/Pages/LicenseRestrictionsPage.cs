/*
 * Shows a grid with one row per IDomainRestriction, where the user sets each host's state and
 * per-feature count limits, and can optionally pick a system type with three radio buttons.
 * Assigning Restrictions rebinds the grid, and the RowsAdded handler then sets each row's numeric
 * bounds and check-box behavior from the item's State and fills in server names. The chosen system
 * type is kept in ChooseLicenseUtilityModeState.SystemType: ChooseSystemType and the radio handler
 * write it, and updateColumnsAvailability reads it to show or hide feature columns. On Unix,
 * DataBindingComplete replays the row setup and cell text colors are forced to WindowText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Application.LicenseTool.States;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.Utility.Portability;
using System.Drawing;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public partial class LicenseRestrictionsPage : DRAREREX.Framework.UI.WinFormControls.LicenseTool.BasePage
    {
        /// <summary>
        /// Starts false because the ChooseSystemType setter only acts when the value changes.
        /// Passing false to the constructor therefore attaches no radio handlers and relies on the
        /// constructor having hidden the radios.
        /// </summary>
        private bool _chooseSystemType = false;

        public LicenseRestrictionsPage(bool chooseSystemType)
        {
            InitializeComponent();

            Header = StringResources.LicenseTool_LicenseRestrictionsPageHeader;
            HeaderDescription = StringResources.LicenseTool_LicenseRestrictionsPageDescription + "\n\n" + StringResources.LicenseTool_ChooseUtilityModeWarningDescription;
            // Hidden here because a false ChooseSystemType never reaches the setter branch that
            // hides them.
            _radioPro.Visible = _radioStart.Visible = _radioEnterprise.Visible = false ;

            _radioStart.Text = DRAREREX.BusinessLayer.Contracts.ProductType.PtObvetixNextStart.ToLocalizedString();
            _radioPro.Text = DRAREREX.BusinessLayer.Contracts.ProductType.PtObvetixNextPro.ToLocalizedString();
            _radioEnterprise.Text = DRAREREX.BusinessLayer.Contracts.ProductType.PtObvetixNextEnterprise.ToLocalizedString();

            // The setter may subscribe radio handlers and call updateColumnsAvailability, so this
            // must follow InitializeComponent, which creates the radios and columns.
            ChooseSystemType = chooseSystemType;
            _checkBoxColumn.ThreeState = true;
            // The bound State values map onto the three check-box states: unchecked is Disabled,
            // indeterminate is UpgradeOnly, and checked is Enabled.
            _checkBoxColumn.FalseValue = HostRestrictionState.Disabled;
            _checkBoxColumn.IndeterminateValue = HostRestrictionState.UpgradeOnly;
            _checkBoxColumn.TrueValue = HostRestrictionState.Enabled;

            _checkBoxColumn.HeaderText = string.Empty;
            _serverNameColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_ServerNameColumnHeaderText;
            _maxAllowedCamerasColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MaxAllowedCamerasColumnHeaderText;
            _maxAllowedTextColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MaxAllowedTextColumnHeaderText;
            _maxAllowedMomentQuestColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MomentQuestAvailabilityColumnHeaderText;
            _maxAllowedOfflineAnalyticsColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MaxAllowedOfflineAnaliticsColumnHeaderText;
            _maxAllowedFaceRealtimeColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MaxAllowedFaceRealtimeColumnHeaderText;
            _maxAllowedLPRRealtimeColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MaxAllowedLPRRealtimeColumnHeaderText;
            _maxAllowedNVRColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_MaxAllowedNVRColumnHeaderText;
            _maxAllowedNeuroCounterColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_NeuroCounter;
            _maxAllowedNeuroTrackerColumn.HeaderText = StringResources.LicenseTool_RestrictionsConfiguration_NeuroTracker;
            _restrictionsDataGridView.RowsAdded += restrictionsDataGridView_RowsAdded;
            // Numeric cells drop straight into edit mode on entry, so typing replaces the value
            // without a double-click.
            _restrictionsDataGridView.CellEnter += restrictionsDataGridView_CellEnter;
            // Sets the initial column visibility from the current SystemType even when
            // ChooseSystemType stayed false and the setter did nothing.
            updateColumnsAvailability();
            // Without the trailing new-row placeholder, Rows.Count equals the number of bound
            // items, which the name loop at the end of restrictionsDataGridView_RowsAdded indexes
            // by.
            _restrictionsDataGridView.AllowUserToAddRows = false;

            if (PortabilityUtils.IsRunUnderUnix)
            {
                // Replays the per-row setup for every bound row after each binding pass, on top of
                // any RowsAdded events.
                _restrictionsDataGridView.DataBindingComplete += _restrictionsDataGridView_DataBindingComplete;

                foreach (DataGridViewColumn col in _restrictionsDataGridView.Columns) 
                {
                    col.DefaultCellStyle.ForeColor = col.DefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
                }
            }
        }

        public void ApplyStyle(DRAREREX.Framework.UI.WinFormControls.LicenseTool.LicenseWizardViewStyle style)
        {
        }

        public bool ChooseSystemType
        {
            get
            {
                return _chooseSystemType;
            }
            set
            {
                // Only a real change runs either branch, so handlers are never subscribed twice
                // for the same true value.
                if (_chooseSystemType != value)
                {
                    _chooseSystemType = value;

                    if (_chooseSystemType)
                    {
                        // Any system type other than the two accepted values is replaced with
                        // XProtect before a radio is checked.
                        if (ChooseLicenseUtilityModeState.SystemType != SystemType.XProtect &&
                            ChooseLicenseUtilityModeState.SystemType != SystemType.XProtectCorporate)
                        {
                            ChooseLicenseUtilityModeState.SystemType = SystemType.XProtect;
                        }

                        switch (ChooseLicenseUtilityModeState.SystemType)
                        {
                            case SystemType.XProtect:
                                _radioPro.Checked = true;
                                break;
                            case (int)DRAREREX.BusinessLayer.Contracts.ProductType.PtObvetixNextStart:
                                _radioStart.Checked = true;
                                break;
                            case SystemType.XProtectCorporate:
                                _radioEnterprise.Checked = true;
                                break;
                        }

                        // Subscribed after the initial Checked assignment above, so that
                        // assignment does not re-enter radioButton_CheckedChanged and write
                        // SystemType again.
                        _radioStart.CheckedChanged += radioButton_CheckedChanged;
                        _radioPro.CheckedChanged += radioButton_CheckedChanged;
                        _radioEnterprise.CheckedChanged += radioButton_CheckedChanged;

                        _radioEnterprise.Visible = _radioPro.Visible = _radioStart.Visible = true;
                        // Runs again because SystemType may have been coerced a few lines above.
                        updateColumnsAvailability();
                    }
                    else
                    {
                        _radioStart.CheckedChanged -= radioButton_CheckedChanged;
                        _radioPro.CheckedChanged -= radioButton_CheckedChanged;
                        _radioEnterprise.CheckedChanged -= radioButton_CheckedChanged;

                        _radioEnterprise.Visible = _radioPro.Visible = _radioStart.Visible = false;
                    }
                }
            }
        }

        void restrictionsDataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Index 2 onward skips the state check box and the read-only server-name column,
            // leaving the numeric columns.
            if (_restrictionsDataGridView.CurrentCell.ColumnIndex >= 2)
            {
                // The true argument asks the grid to select all cell content when editing begins.
                // The select call below then sets the selection range explicitly if the editor is
                // a NumericUpDownEditingControl.
                _restrictionsDataGridView.BeginEdit(true);
                var editingControl = _restrictionsDataGridView.EditingControl as NumericUpDownEditingControl;
                if (editingControl != null)
                    editingControl.Select(0, editingControl.ToString().Length);
            }
        }

        public IEnumerable<IDomainRestriction> Restrictions
        {
            get
            {
                // Returns a new list copied from the binding source, so later rebinds do not
                // change a list a caller already holds.
                return _hostRestrictionBindingSource.List.Cast<IDomainRestriction>().ToList();
            }

            set
            {
                // Detaching first keeps the grid from reacting to each Clear and Add. Reattaching
                // at the end builds all rows at once, which raises RowsAdded. A null value throws
                // in the foreach after the grid has been detached and the list cleared.
                _restrictionsDataGridView.DataSource = null;

                _hostRestrictionBindingSource.Clear();
                foreach (var restriction in value)
                {
                    _hostRestrictionBindingSource.Add(restriction);
                }
                _restrictionsDataGridView.DataSource = _hostRestrictionBindingSource;
            }
        }

        private void radioButton_CheckedChanged(object o, EventArgs e)
        {
            // Maps the radios onto SystemType: enterprise gives XProtectCorporate, start gives the
            // Start product's int value, and anything else gives XProtect.
            ChooseLicenseUtilityModeState.SystemType = _radioEnterprise.Checked ? SystemType.XProtectCorporate :
                                                     _radioStart.Checked ? (int)DRAREREX.BusinessLayer.Contracts.ProductType.PtObvetixNextStart :
                                                                           SystemType.XProtect;
            updateColumnsAvailability();
        }

        private void updateColumnsAvailability()
        {
            // Text, NVR, NeuroCounter and NeuroTracker appear for all three system types. For
            // example, with XProtectCorporate the visible columns are those four,
            // OfflineAnalytics, FaceRealtime, LPRRealtime and the never-hidden cameras column,
            // while MomentQuest is hidden.
            _maxAllowedTextColumn.Visible = _maxAllowedNVRColumn.Visible = _maxAllowedNeuroCounterColumn.Visible = _maxAllowedNeuroTrackerColumn.Visible =
                ChooseLicenseUtilityModeState.SystemType == (int)DRAREREX.BusinessLayer.Contracts.ProductType.PtObvetixNextStart ||
                ChooseLicenseUtilityModeState.SystemType == SystemType.XProtect ||
                ChooseLicenseUtilityModeState.SystemType == SystemType.XProtectCorporate;
            _maxAllowedMomentQuestColumn.Visible = ChooseLicenseUtilityModeState.SystemType == SystemType.XProtect;
            _maxAllowedOfflineAnalyticsColumn.Visible = ChooseLicenseUtilityModeState.SystemType == SystemType.XProtectCorporate;
            _maxAllowedFaceRealtimeColumn.Visible = _maxAllowedLPRRealtimeColumn.Visible = ChooseLicenseUtilityModeState.SystemType == SystemType.XProtectCorporate ||
                                                                                            ChooseLicenseUtilityModeState.SystemType == SystemType.XProtect;
        }

        void _restrictionsDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Covers every row from index 0 through the binding source's count, so the handler's
            // loop visits the whole grid.
            restrictionsDataGridView_RowsAdded(this, new DataGridViewRowsAddedEventArgs(0, _hostRestrictionBindingSource.Count));
        }

        void restrictionsDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Walks the RowCount rows starting at e.RowIndex. Each numeric cell that exists gets
            // the same rule for its bounds.
            int rowIndex = e.RowIndex;
            for (int i = 0; i < e.RowCount; i++)
            {
                DataGridViewRow row = _restrictionsDataGridView.Rows[rowIndex];
                IDomainRestriction item = row.DataBoundItem as IDomainRestriction;
                NumericUpDownCell cell = row.Cells[_maxAllowedCamerasColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    // Every count has int.MaxValue as its upper bound. The lower bound is the
                    // item's current count only for UpgradeOnly rows, so those can be raised but
                    // never lowered. For example, an UpgradeOnly item with CameraCount 8 gets a
                    // minimum of 8, while an Enabled item with 8 gets a minimum of 0.
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.CameraCount : 0;
                }

                cell = row.Cells[_maxAllowedTextColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.TextCount : 0;
                }

                DataGridViewCheckBoxCell stateCell = row.Cells[_checkBoxColumn.Name] as DataGridViewCheckBoxCell;
                if (item != null && stateCell != null)
                {
                    // UpgradeOnly rows keep a read-only three-state box showing the indeterminate
                    // value. Other rows lose ThreeState, so the user toggles only between Enabled
                    // and Disabled.
                    bool disableState = item.State == HostRestrictionState.UpgradeOnly;

                    // On Unix the cell's ThreeState is left as it is, and only ReadOnly follows
                    // the state.
                    if (!PortabilityUtils.IsRunUnderUnix)
                        stateCell.ThreeState = disableState;

                    stateCell.ReadOnly = disableState;
                }

                cell = row.Cells[_maxAllowedMomentQuestColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.MomentQuestCount : 0;
                }

                cell = row.Cells[_maxAllowedOfflineAnalyticsColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.OfflineAnalyticsCount : 0;
                }

                cell = row.Cells[_maxAllowedFaceRealtimeColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.FaceRealtimeCount : 0;
                }

                cell = row.Cells[_maxAllowedLPRRealtimeColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.LPRRealtimeCount : 0;
                }

                cell = row.Cells[_maxAllowedNeuroCounterColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.NeuroCounterCount : 0;
                }

                cell = row.Cells[_maxAllowedNeuroTrackerColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.NeuroTrackerCount : 0;
                }

                cell = row.Cells[_maxAllowedNVRColumn.Name] as NumericUpDownCell;
                if (item != null && cell != null)
                {
                    cell.MaximumAllowedValue = int.MaxValue;
                    cell.MinimumAllowedValue = item.State == HostRestrictionState.UpgradeOnly ? item.DeviceNVR16Count : 0;
                }

                rowIndex++;
            }

            // Overwrites every row's server-name cell with NodeName from the same position in
            // Restrictions, rebuilding that list once per row. The cell therefore shows NodeName
            // rather than the HostName the column binds to.
            for (int row = 0; row < _restrictionsDataGridView.Rows.Count; row++)
                _restrictionsDataGridView.Rows[row].Cells[_serverNameColumn.Name].Value = this.Restrictions.ToList()[row].NodeName;
        }

        void _okButton_Click(object sender, EventArgs e)
        {
            // Moves on through the base page's ToNextPage.
            ToNextPage();
        }

    }
}
