/*
 * Represents a hot-key command identified by an id and an optional domain, both kept in the
 * inherited Parameters collection. It is built either from a list of named Param entries, where
 * missing entries become empty strings, or directly from an id, display name and domain. Equality
 * and the hash code go by Id alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;

namespace DRAREREX.Framework.Joystick.HotKeyComands
{
    public class MacroCommand : GlobalHotKeyCommand, IEquatable<MacroCommand>
    {
        private const string PARAM_ID = "Id";
        private const string PARAM_DOMAIN = "Domain";

        public MacroCommand(List<Param> parameters)
        {
            // An absent Id parameter turns into an empty string here and is then passed to the
            // Guard check in setParameters.
            setParameters(getParamValue(PARAM_ID, parameters), getParamValue(PARAM_DOMAIN, parameters));
        }

        public MacroCommand(string id, string name, string domain)
        {
            setParameters(id, domain);
            LocalizedName = name;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MacroCommand);
        }

        public bool Equals(MacroCommand other)
        {
            // Only Id is compared, so two macros with the same id but different domains or names
            // are equal; the static object.Equals also handles a null Id.
            return other != null && Equals(Id, other.Id);
        }

        public override int GetHashCode()
        {
            // Hashes the same single field that Equals compares, so equal macros share a hash
            // code.
            return Id.GetHashCode();
        }
        #region Parameters

        public string Id => Parameters[PARAM_ID];
        public string Domain
        {
            get
            {
                // TryGetValue leaves val null when the key is absent, so Domain returns null
                // instead of throwing as the Id indexer would.
                Parameters.TryGetValue(PARAM_DOMAIN, out string val);
                return val;
            }
        }
        #endregion 

        public override string LocalizedName { get; }

        private void setParameters(string id, string domain)
        {
            Guard.ArgumentNotNullOrEmpty(id, nameof(id));

            // Replaces the whole Parameters collection; the Domain entry is added even when its
            // value is null or empty.
            Parameters = new SortedList<string, string>
            {
                {PARAM_ID,id},
                {PARAM_DOMAIN, domain }
            };
        }

        private string getParamValue(string parameterName, List<Param> parameters)
        {
            // With duplicate names the first match wins; a missing entry is logged as a warning
            // and yields an empty string rather than null.
            var parameter = parameters.FirstOrDefault(p => p.Name == parameterName);

            if (parameter == null)
            {
                Log.Warn($"Parameter with name '{parameterName}' is not found.");
            }

            return parameter?.Value ?? string.Empty;
        }
    }
}
