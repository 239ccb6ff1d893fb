/*
 * Marker for a virtual object that adds a script id, script variables and a title, which are
 * stored after the base marker's entries.
 */
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class VirtualObjectMarker : Marker
    {
        #region Constants
        public const String COMPONENT_TYPE = "VirtualObject";
        private const String ENTRY_SCRIPT = "Script";
        private const String ENTRY_VARIABLES = "Variables";
        private const string ENTRY_TITLE = "Title";
        #endregion

        #region Properties
        /// <summary>Индентификатор скрипта</summary>
        public Guid ScriptId = Guid.Empty;
        public string Title;
        public Dictionary<String, String> ScriptVariables = new Dictionary<String, String>();
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Each new marker gets a fresh GUID string as its component name and the fixed
        /// VirtualObject component type.
        /// </summary>
        public VirtualObjectMarker(Vector3 position) : base(Guid.NewGuid().ToString(), COMPONENT_TYPE, position)
        {
        }

        public VirtualObjectMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region Override Marker
        /// <summary>
        /// Base entries are handled first, then the public fields are passed by ref under their own
        /// keys; ScriptVariables starts as an empty dictionary and ScriptId as Guid.Empty.
        /// </summary>
        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            SerializationInfoExtensions.Serialize(info, ENTRY_SCRIPT, ref ScriptId, null);
            SerializationInfoExtensions.Serialize<Dictionary<String, String>>(info, ENTRY_VARIABLES, ref ScriptVariables, null);
            SerializationInfoExtensions.Serialize(info, ENTRY_TITLE, ref Title, null);
        }
        #endregion
    }
}
