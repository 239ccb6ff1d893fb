/*
 * Holds the settings of a search-archive action in serializable form: role, camera, query and
 * whether to execute on the initiator. Fields are tagged with Serialize names. The deserializing
 * constructor passes SerializationInfo to the base and restores nothing itself.
 * GetSerializationVersion reports 1, the MinVersion given on ExecuteOnInitiator.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System;
    using global::System.Runtime.Serialization;

    using DRAREREX.Framework.Utility;

    [Serializable]
    public class SearchArchiveRuleData : SerializableGuiActionRuleData
    {
        [Serialize("Role")]
        private string _roleName = string.Empty;

        [Serialize("Camera")]
        private string _cameraName = string.Empty;

        [Serialize("Query")]
        private string _query = string.Empty;

        /// <summary>
        /// This is the only field tagged with a MinVersion, and that value equals the version this
        /// class reports.
        /// </summary>
        [Serialize("ExecuteOnInitiator", MinVersion = 1)]
        private bool _executeOnInitiator;

        public string RoleName
        {
            get => _roleName;

            set => _roleName = value;
        }

        public string CameraName
        {
            get => _cameraName;

            set => _cameraName = value;
        }

        public string Query
        {
            get => _query;

            set => _query = value;
        }

        public bool ExecuteOnInitiator
        {
            get => _executeOnInitiator;

            set => _executeOnInitiator = value;
        }

        public SearchArchiveRuleData(
            string cameraName,
            string query,
            string role,
            bool executeOnInitiator = false)
        {
            _cameraName = cameraName;
            _query = query;
            // A null role is stored as empty, while cameraName and query are stored exactly as
            // passed.
            _roleName = role ?? string.Empty;
            _executeOnInitiator = executeOnInitiator;
        }

        /// <summary>
        /// Every field is left for the base constructor to handle from info.
        /// </summary>
        public SearchArchiveRuleData(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        protected override int GetSerializationVersion()
        {
            return 1;
        }
    }
}
