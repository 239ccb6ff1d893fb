using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The actions an automatic detector rule can run, one value type for each kind; a rule's
    /// actions are collected as a list of these values.
    /// </summary>
    public static class RuleAction
    {
        /// <summary>
        /// Records the camera to the archive, going on for PostRecord after the event.
        /// </summary>
        public struct WriteArchive
        {
            public IArchive Archive;
            public ICamera Camera;
            public TimeSpan PostRecord;
        }

        /// <summary>
        /// Raises an alert in the zone; Offset is where the alert record starts, relative to the
        /// event.
        /// </summary>
        public struct RaiseAlert
        {
            public enum ERaiseMode
            {
                Always,
                OnlyIfNotActiveDetectorInZone
            }

            public IArchive Archive;
            public IZone Zone;
            public TimeSpan Offset;
            public ERaiseMode Mode;
        }

        /// <summary>
        /// Turns the telemetry to the preset with the given index.
        /// </summary>
        public struct GotoPreset
        {
            public ITelemetry Telemetry;
            public int PresetIndex;
        }

        public struct EmailNotification
        {
            public INotifier Notifier;
            public string Subject;
            public string Text;
        }

        public struct SmsNotification
        {
            public INotifier Notifier;
            public string Text;
        }

        /// <summary>
        /// Switches the relay on for Duration.
        /// </summary>
        public struct SwitchRelay
        {
            public IRelay Relay;
            public TimeSpan Duration;
        }

        /// <summary>
        /// Plays the sound of the notifier for Duration.
        /// </summary>
        public struct VoiceNotification
        {
            public INotifier Notifier;
            public TimeSpan Duration;
        }

        /// <summary>
        /// An action the client itself carries out; Id names the action and Data holds its
        /// argument as text.
        /// </summary>
        public struct GuiAction
        {
            public Guid Id;
            public string Data;
        }
    }
}
