namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    using System.ComponentModel;
    using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
    using garvito.ngp.Common.Logging;

    /// <summary>
    /// Presents a player and a monitor as a single three-state setting. The mode is never stored;
    /// it is always derived from the two Enabled flags.
    /// </summary>
    public class HostAudioActivatorUnit : BaseUnit, INotifyPropertyChanged
    {
        /// <summary>
        /// Current audio output mode.
        /// </summary>
        public enum SpeakModeEnum
        {
            /// <summary>
            /// Both the player and the monitor are enabled.
            /// </summary>
            [LocalizedDisplayName("HostAudioActivatorUnit_PlayOnServer")]
            PlayOnServer = 0,

            /// <summary>
            /// Only the player is enabled, the monitor is disabled.
            /// </summary>
            [LocalizedDisplayName("HostAudioActivatorUnit_PlayOnClients")]
            PlayOnClients = 1,

            /// <summary>
            /// Both the player and the monitor are disabled.
            /// </summary>
            [Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization.LocalizedDisplayName("HostAudioActivatorUnit_Disabled")]
            Disabled = 2
        }

        readonly MultiPlayerUnit _playerUnit;
        readonly AudioMonitorUnit _monitorUnit;

        [Browsable(false)]
        public string PlayMode
        {
            get
            {
                // These strings mirror the modes for clients: PlayOnClients gives "OnClients",
                // PlayOnServer gives "OnServer", and Disabled gives "No".
                if (CurrentSpeakMode == SpeakModeEnum.PlayOnClients)
                {
                    return "OnClients";
                }
                else if (CurrentSpeakMode == SpeakModeEnum.PlayOnServer)
                {
                    return "OnServer";
                }

                return "No";
            }
        }

        /// <summary>
        /// Guards mode reads and writes against player and monitor change handlers that may run on
        /// other threads.
        /// </summary>
        object _lock = new object();

        public HostAudioActivatorUnit(MultiPlayerUnit playerUnit, AudioMonitorUnit monitorUnit)
            : base(null)
        {
            _playerUnit = playerUnit;
            _monitorUnit = monitorUnit;

            // Changes in either unit are routed to onPropertyChanged so that mode-dependent state
            // can follow them.
            _playerUnit.PropertyChanged += onPropertyChanged;
            _monitorUnit.PropertyChanged += onPropertyChanged;
        }

        /// <summary>
        /// Stops listening to property changes of the player and the monitor.
        /// </summary>
        public void OnDisposing()
        {
            // Call this before dropping the unit; otherwise the player and monitor keep references
            // to this handler.
            _playerUnit.PropertyChanged -= onPropertyChanged;
            _monitorUnit.PropertyChanged -= onPropertyChanged;
        }

        /// <summary>
        /// Gets or sets audio output mode. Differently from standard Enabled checkbox, which is not available in NGP,
        /// this selector has three valid values, enables/disables the player and the monitor when there is a need.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("HostAudioActivatorUnit_CurrentSpeakMode")]
        [LocalizedDescription("HostAudioActivatorUnit_CurrentSpeakModeDescription")]
        [DefaultValue(SpeakModeEnum.Disabled)]
        public SpeakModeEnum CurrentSpeakMode
        {
            get
            {
                lock (_lock)
                {
                    // A monitor enabled while the player is disabled has no mode of its own and
                    // reads as Disabled.
                    if (_playerUnit.Enabled && !_monitorUnit.Enabled)
                    {
                        return SpeakModeEnum.PlayOnClients;
                    }
                    else if (_playerUnit.Enabled && _monitorUnit.Enabled)
                    {
                        return SpeakModeEnum.PlayOnServer;
                    }
                    else
                    {
                        return SpeakModeEnum.Disabled;
                    }
                }
            }
            set
            {
                lock (_lock)
                {
                    // Skipping an unchanged mode avoids SilentEnable calls and a redundant change
                    // notification.
                    if (value == CurrentSpeakMode)
                    {
                        return;
                    }

                    if (SpeakModeEnum.PlayOnClients == value)
                    {
                        // SilentEnable is used instead of Enabled, and the single notification
                        // below replaces one from each unit. The lock is re-entrant, so the
                        // CurrentSpeakMode read above is allowed.
                        _playerUnit.SilentEnable(true);
                        _monitorUnit.SilentEnable(false);
                    }
                    else if (SpeakModeEnum.PlayOnServer == value)
                    {
                        _playerUnit.SilentEnable(true);
                        _monitorUnit.SilentEnable(true);
                    }
                    else
                    {
                        _playerUnit.SilentEnable(false);
                        _monitorUnit.SilentEnable(false);
                    }

                    OnPropertyChanged("CurrentSpeakMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets full object name.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("HostAudioActivatorUnit_DisplayName")]
        [LocalizedDescription("HostAudioActivatorUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return _playerUnit.DisplayName; }
            // The name goes to both units, while the getter reads only the player.
            set { _playerUnit.DisplayName = value; _monitorUnit.DisplayName = value; }
        }

        /// <summary>
        /// Gets or sets object name, included into operator messages. Not displayed in the UI.
        /// </summary>
        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return _playerUnit.DisplayNameShort; }
            set { _playerUnit.DisplayNameShort = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a unit (and configured objects) is enabled or disabled.
        /// When reset / enabled in the UI, sets current output mode to PlayOnServer.
        /// </summary>
        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                // Both PlayOnClients and PlayOnServer count as enabled.
                return CurrentSpeakMode != SpeakModeEnum.Disabled;
            }

            set
            {
                if (!value)
                {
                    CurrentSpeakMode = SpeakModeEnum.Disabled;
                }
                else
                {
                    if (CurrentSpeakMode == SpeakModeEnum.Disabled)
                    {
                        // Enabling from Disabled always selects PlayOnServer. Enabling a mode that
                        // is already active leaves it unchanged, so PlayOnClients is kept.
                        CurrentSpeakMode = SpeakModeEnum.PlayOnServer;
                    }
                }
            }
        }

        private void onPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            lock (_lock)
            {
                // When the file list changes in server mode, the monitor is toggled off and on so
                // that it is marked dirty and picks up the new players.
                if (SpeakModeEnum.PlayOnServer == CurrentSpeakMode && "AudioFiles" == e.PropertyName)
                {
                    _monitorUnit.SilentEnable(false);
                    _monitorUnit.SilentEnable(true);
                    return;
                }

                if (sender == _monitorUnit)
                {
                    // Name edits flow from the monitor to the player only, so the player name
                    // follows the monitor.
                    if (e.PropertyName == PROPERTY_NAME_DISPLAY_NAME || e.PropertyName == PROPERTY_NAME_DISPLAY_NAME_SHORT)
                    {
                        _playerUnit.DisplayName = _monitorUnit.DisplayName;
                        _playerUnit.DisplayNameShort = _monitorUnit.DisplayNameShort;
                    }
                }
            }
        }

        public override string GetUid()
        {
            // The unit is identified by the monitor's uid, not the player's.
            return _monitorUnit.GetUid();
        }
    }
}
