using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Tz;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// Page for the domain's time synchronization, kept by the server's time zone service: the NTP server (none when
    /// synchronization is off), the interval, and whether IP devices are synchronized too. The editor is filled from
    /// the server when it is created, and the page saves what the editor shows.
    /// </summary>
    public class NTPSynchronizerConfigurableObject : BaseGeneralSettingsConfigurableObject<NTP>
    {
        private readonly ITimeZoneManager _timeZoneManager;
        private NTPSynchronizerEditor _editor;

        private NTPSynchronizerConfigurableObject(ITimeZoneManager timeZoneManager, IConfigurationManager configurationManager)
            : base(new NTP(), StringResources.NTPSynchronizerEditor_Caption, DisplayableObjectType.NTPSynchronizer, configurationManager)
        {
            _timeZoneManager = timeZoneManager;
        }

        public static NTPSynchronizerConfigurableObject Create(ITimeZoneManager timeZoneManager, IConfigurationManager configurationManager)
        {
            return new NTPSynchronizerConfigurableObject(timeZoneManager, configurationManager);
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new NTPSynchronizerEditor();
            return _editor;
        }

        protected override void OnEditorCreated()
        {
            updateEditor();
        }

        public override async Task SaveChanges()
        {
            var ntp = new NTP
            {
                NtpUrl = _editor.SynchronizerEnabled ? _editor.ServerUrl : string.Empty,
                SyncIpDevices = _editor.SyncIpDevices,
                RefreshRate = Duration.FromTimeSpan(TimeSpan.FromMinutes(_editor.RefreshRateMinutes))
            };
            _timeZoneManager.SetNTP(ntp);
            BusinessObject = ntp;
            EditingStatus = EditingStatus.Unchanged;
        }

        public override void CancelChanges()
        {
            updateEditor();
            EditingStatus = EditingStatus.Unchanged;
        }

        public override void Dispose()
        {
            if (_editor != null)
            {
                _editor.PropertyChanged -= editor_PropertyChanged;
            }
            base.Dispose();
        }

        private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EditingStatus = EditingStatus.Changed;
        }

        /// <summary>
        /// The handler is detached while the fields are filled from the server, so loading does not mark the page
        /// changed; an interval the server does not give leaves the editor's own.
        /// </summary>
        private void updateEditor()
        {
            if (_editor == null)
            {
                return;
            }
            BusinessObject = _timeZoneManager.GetNTP();
            _editor.PropertyChanged -= editor_PropertyChanged;
            _editor.ServerUrl = BusinessObject.NtpUrl;
            _editor.SyncIpDevices = BusinessObject.SyncIpDevices;
            if (BusinessObject.RefreshRate != null)
            {
                _editor.RefreshRateMinutes = (int)BusinessObject.RefreshRate.ToTimeSpan().TotalMinutes;
            }
            _editor.PropertyChanged += editor_PropertyChanged;
        }
    }
}
