/*
 * Serializes the meta part of a service configuration field by field instead of as one value.
 * GetObjectData replaces null strings with empty strings and null arrays with empty arrays, and
 * stores dependencies as unqualified names. The serialization constructor reads every field back,
 * turns dependency names into their COS form and assigns the whole struct at once.
 */
using System;
using System.Runtime.Serialization;
using garvito.ru.InfraServer._New;
using garvito.ngp.Common;
using System.Linq;
using System.Collections.Generic;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class MetaPartConfigWrapper : ObjectConfigPartWrapperBase<SMetaConfig>
    {
        public const string KEY_STARTUP_TYPE = "StartupType";
        public const string KEY_LAUNCHER_ID = "LauncherId";
        public const string KEY_FRIENDLY_NAME = "FriendlyName";
        public const string KEY_DEPENDENCIES = "Dependencies";
        public const string KEY_LOG_INHERITANCE = "LogInheritance";
        public const string KEY_LOG_STREAMS = "LogStreams";
        public const string KEY_LICENSED_FEATURES = "LicensedFeatures";
        public const string KEY_ACCESS_CONTROL_LIST = "AccessControlList";
        public const string KEY_GROUP_MEMBERSHIP_LIST = "GroupMembershipList";
        

        public MetaPartConfigWrapper() {}

        public MetaPartConfigWrapper(SMetaConfig meta) : base(meta) {}

        public MetaPartConfigWrapper(SerializationInfo info, StreamingContext context)
        {
            // The local named Value shadows the property. It is filled field by field and assigned
            // to this.Value at the end, which also marks the wrapper Initialized.
            SMetaConfig Value = new SMetaConfig();
            Value.StartupType = (EStartupType)info.GetValue(KEY_STARTUP_TYPE, typeof(EStartupType));
            Value.LauncherId = info.GetString(KEY_LAUNCHER_ID);
            Value.FriendlyName = (SFriendlyName)info.GetValue(KEY_FRIENDLY_NAME, typeof(SFriendlyName));
            // Every key is read without a fallback, so data missing any one of them fails to
            // deserialize.
            List<string> deps = info.GetValue(KEY_DEPENDENCIES, typeof(List<string>)) as List<string>;
            // Dependencies were saved as readable, possibly unqualified names; each is parsed back
            // and converted with ToCosName.
            Value.Dependencies = deps.Select(dep => ObjectName.Parse(dep).ToCosName()).ToArray();
            Value.LogInheritance = info.GetInt32(KEY_LOG_INHERITANCE);
            Value.LogStreams = (SLogStream[])info.GetValue(KEY_LOG_STREAMS, typeof(SLogStream[]));
            Value.LicensedFeatures = (SLicensedFeature[])info.GetValue(KEY_LICENSED_FEATURES, typeof(SLicensedFeature[]));
            Value.AccessControlList = (SPermission[])info.GetValue(KEY_ACCESS_CONTROL_LIST, typeof(SPermission[]));
            Value.GroupMembershipList = (string[])info.GetValue(KEY_GROUP_MEMBERSHIP_LIST, typeof(string[]));
            this.Value = Value;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(KEY_STARTUP_TYPE, Value.StartupType);
            info.AddValue(KEY_LAUNCHER_ID, Value.LauncherId ?? "");
            // A fresh SFriendlyName is written so that neither of its forms is null in the output.
            SFriendlyName friendlyName = new SFriendlyName(Value.FriendlyName.ShortForm ?? "", Value.FriendlyName.LongForm ?? "");
            info.AddValue(KEY_FRIENDLY_NAME, friendlyName);
            List<string> deps = new List<string>();
            // Each dependency is parsed, rendered with ToString, then unqualified where
            // RelativeNamesConverter allows; names it rejects are kept as rendered. With no
            // dependencies, an empty list is written.
            if (Value.Dependencies != null && Value.Dependencies.Any())
            {
                deps.AddRange(TryUnqualify(Value.Dependencies.Select(d => ObjectName.Parse(d).ToString()).ToArray()));
            }
            info.AddValue(KEY_DEPENDENCIES, deps);
            info.AddValue(KEY_LOG_INHERITANCE, Value.LogInheritance);
            info.AddValue(KEY_LOG_STREAMS, Value.LogStreams ?? new SLogStream[0]);
            info.AddValue(KEY_LICENSED_FEATURES, Value.LicensedFeatures ?? new SLicensedFeature[0]);
            info.AddValue(KEY_ACCESS_CONTROL_LIST, Value.AccessControlList ?? new SPermission[0]);
            info.AddValue(KEY_GROUP_MEMBERSHIP_LIST, Value.GroupMembershipList ?? new string[0]);
        }
    }
}
