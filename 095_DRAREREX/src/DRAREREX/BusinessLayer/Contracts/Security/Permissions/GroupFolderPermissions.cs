using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    /// <summary>
    /// Access rights for group folders in the project tree
    /// </summary>
    [Serializable]
    public sealed class GroupFolderPermissions : IEquatable<GroupFolderPermissions>
    {
        /// <summary>
        /// Define the access rights to the camera.
        /// </summary>
        public CameraAccess CameraAccess { get; set; }

        /// <summary>
        /// Define the access rights to the microphone.
        /// </summary>
        public MicrophoneAccess MicrophoneAccess { get; set; }

        /// <summary>
        /// Define the telemetry priority allocation.
        /// </summary>
        public TelemetryPriority TelemetryPriority { get; set; }
        
        /// <summary>
        /// Define the Acfa access.
        /// </summary>
        public AcfaAccess AcfaAccess { get; set; }

        /// <summary>
        /// Returns a new instance with the same four values. A permission added later must also be
        /// added here, in Equals and in GetHashCode.
        /// </summary>
        public GroupFolderPermissions Clone()
        {
            return new GroupFolderPermissions
            {
                CameraAccess = CameraAccess,
                MicrophoneAccess = MicrophoneAccess,
                TelemetryPriority = TelemetryPriority,
                AcfaAccess = AcfaAccess
            };
        }

        public bool Equals(GroupFolderPermissions other)
        {
            if (other == null) return false;
            return CameraAccess == other.CameraAccess && MicrophoneAccess == other.MicrophoneAccess && TelemetryPriority == other.TelemetryPriority && AcfaAccess == other.AcfaAccess;
        }

        /// <summary>
        /// Null and any other type give false.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as GroupFolderPermissions);

        /// <summary>
        /// Each value is folded in by multiplying by 397 and XOR-ing. For example, CameraAccess = 1
        /// with the rest 0 gives 397³ = 62,570,773. Overflow wraps in the default unchecked
        /// context.
        /// </summary>
        public override int GetHashCode() => (((int)CameraAccess * 397 ^ (int)MicrophoneAccess) * 397 ^ (int)TelemetryPriority) * 397 ^ (int)AcfaAccess;
    }
}
