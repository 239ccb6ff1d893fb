/*
 * The LDAP synchronization settings control: the constructor builds the layout, replaces the
 * placeholder texts with localized resources, sets the sync-period range and default, and only
 * then starts forwarding period changes to a public handler. Outside code reads and drives the
 * rest through the exposed checkbox, server combo box, manual-sync button and the two status-text
 * properties.
 */
using System;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using static Norvivio.Bl.Security.LDAPSynchronizationState.Types;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
  public partial class LdapSynchronizationSettingsEditor : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Relays the picker's ValueChanged through CallHelper.Call, passing this control and the
    /// public handler field.
    /// </summary>
    private void synchronizationPeriodNumericNumericValueChanged(object sender, EventArgs e)
    {
      CallHelper.Call(this, SynchronizationPeriodNumericValueChanged);
    }
    /// <summary>
    /// A plain delegate field, not an event, so outside code may assign it outright as well as
    /// combine with +=.
    /// </summary>
    public EventHandler SynchronizationPeriodNumericValueChanged;

    public LdapSynchronizationSettingsEditor()
    {
      InitializeComponent();

      // Must follow InitializeComponent, since it overwrites the placeholder texts set there.
      localizeControls();
      setControls();
    }

    private void localizeControls()
    {
      _enabledLabel.Text = StringResources.Global_Enable;
      _statusCaptionLabel.Text = StringResources.LdapCatalogsAutoSyncSettingsEditor_StatusCaptionLabel;
      _autoSyncCaptionLabel.Text = StringResources.LdapCatalogsAutoSyncSettingsEditor_AutoSyncCaptionLabel;
      _lastSyncDateLabel.Text = StringResources.LdapCatalogsAutoSyncSettingsEditor_LastSyncLabel;
      _serverLabel.Text = StringResources.LdapCatalogsAutoSyncSettingsEditor_ServerLabel;
      _syncStatusLabel.Text = StringResources.Status;
      _syncPeriodLabel.Text = StringResources.LdapCatalogsAutoSyncSettingsEditor_AutoSyncPeriodLabel;
      // Status shows the localized unspecified state and the date shows unknown until a caller
      // sets the properties below.
      _syncStatusValueLabel.Text = ESynchronizationState.SynchronizationStateUnspecified.EnumToLocalizedString();
      _lastSyncDateValueLabel.Text = StringResources.Global_Unknown;
      _btnManualSynchronization.Text = StringResources.LdapSettingsPanel_ManualSyncStart;
    }

    private void setControls()
    {
      // Allows 10 minutes up to 10080 (7 × 24 × 60, one week); the default 1440 is one day.
      _synchronizationPeriodTimeInMinutesNumeric.MinValueInMinutes = 10;
      _synchronizationPeriodTimeInMinutesNumeric.MaxValueInMinutes = 10080;
      _synchronizationPeriodTimeInMinutesNumeric.Value = 1440;

      // Subscribed after the default is assigned, so that initial value is not relayed to
      // SynchronizationPeriodNumericValueChanged.
      _synchronizationPeriodTimeInMinutesNumeric.ValueChanged +=
        new System.EventHandler(this.synchronizationPeriodNumericNumericValueChanged);
    }

    public int SynchronizationPeriodInMinutes
    {
      get { return _synchronizationPeriodTimeInMinutesNumeric.Value; }
      set { _synchronizationPeriodTimeInMinutesNumeric.Value = value; }
    }

    public ComboBox NodesComboBox => _nodesComboBoxComboBox;
    public CustomCheckBox SynchronizationEnabledCheckBox => _synchronizationEnabledCheckBoxCheckBox;
    public System.Windows.Forms.Button ManualSynchronizationButton => _btnManualSynchronization;

    public string LastSynchronization
    {
      get => _lastSyncDateValueLabel.Text;
      set => _lastSyncDateValueLabel.Text = value;
    }

    public string SynchronizationStatus
    {
      get => _syncStatusValueLabel.Text;
      set => _syncStatusValueLabel.Text = value;
    }

    protected override void Dispose(bool disposing)
    {
      // components owns the two header labels created with it.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
