/*
 * Map marker for a virtual object that refers to a script by id and carries string variables for
 * it plus a title. Each new instance gets a random GUID as component name, and the three public
 * fields are serialized after the base marker under the Script, Variables and Title keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.Framework.UI.Utility;

using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class VirtualObjectMarker : Marker
    {
        const string ENTRY_SCRIPT = "Script";
        const string ENTRY_VARIABLES = "Variables";
        const string ENTRY_TITLE = "Title";

        public Guid ScriptId;
        /// <summary>
        /// Starts as an empty dictionary rather than null, so variables can be added straight away
        /// on a new marker.
        /// </summary>
        public Dictionary<string, string> ScriptVariables = new Dictionary<string, string>();
        public string Title;

        public VirtualObjectMarker(Vector3 position)
          : base(global::System.Guid.NewGuid().ToString(), position) { }

        public VirtualObjectMarker(SerializationInfo info, StreamingContext context)
          : base(info, context) { }

        protected override void Serialize(Framework.Utility.StreamingInfo info)
        {
            base.Serialize(info);

            info.Serialize(ENTRY_SCRIPT, ref ScriptId);
            info.Serialize(ENTRY_VARIABLES, ref ScriptVariables);
            info.Serialize(ENTRY_TITLE, ref Title);
        }
    }
}
