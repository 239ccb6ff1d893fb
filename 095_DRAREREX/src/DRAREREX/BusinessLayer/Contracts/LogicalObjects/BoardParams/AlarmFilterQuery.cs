/*
 * Describes an alarm filter by source, initiator and initiator type. It also carries a display
 * name used for text search and an optional parent. Match(IAlert) tests an alert against the three
 * key fields, and Match(string) tests the display name against typed text.
 */
using System;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using static Norvivio.Bl.Events.Alert.Types;
using Norvivio.Bl.Layout;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    [Serializable]
    public class AlarmFilterQuery : IEquatable<AlarmFilterQuery>
    {
        /// <summary>
        /// The filter params give no separate display name, so the initiator string becomes both
        /// DisplayName and Initiator, and Parent stays null.
        /// </summary>
        public AlarmFilterQuery(AlarmBoardFilterParams filterParams)
            : this(filterParams.Initiator, filterParams.SourceAp, filterParams.Initiator, filterParams.InitiatorType)
        {
        }

        [JsonConstructor]
        public AlarmFilterQuery(
            string displayName,
            string sourceAp,
            string initiator,
            EInitiatorType initiatorType = EInitiatorType.AitUser,
            AlarmFilterQuery parent = null)
        {
            DisplayName = displayName;
            SourceAp = sourceAp;
            Initiator = initiator;
            InitiatorType = initiatorType;
            Parent = parent;
        }

        public string DisplayName { get; private set; }

        public string SourceAp { get; private set; }

        public string Initiator { get; private set; }

        public EInitiatorType InitiatorType { get; private set; }

        public AlarmFilterQuery Parent { get; private set; }

        public bool Match(IAlert alert)
        {
            // All three fields must match exactly; unlike Equals, SourceAp is compared here with
            // == and so is case-sensitive.
            return SourceAp == alert.SourceAp &&
                   Initiator == alert.SourceInitiator &&
                   InitiatorType == alert.InitiatorType;
        }

        public bool Match(string query)
        {
            // A null or empty query matches every filter.
            if (query.IsNullOrEmpty())
            {
                return true;
            }

            // This is a substring search on the trimmed query that ignores case: DisplayName
            // "Operator North" with query " north " trims to "north", which is found at index 9,
            // so the filter matches.
            return DisplayName.IndexOf(query.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public bool Equals(AlarmFilterQuery other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // DisplayName and Parent are left out, so two filters with the same key but different
            // display names are equal.
            return string.Equals(SourceAp, other.SourceAp, StringComparison.OrdinalIgnoreCase) &&
                   Initiator.Equals(other.Initiator) &&
                   InitiatorType.Equals(other.InitiatorType);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime types must match, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AlarmFilterQuery)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // SourceAp is hashed with the case-insensitive comparer, so filters that Equals
                // treats as equal, such as SourceAp "Ap1" and "AP1", also get equal hashes.
                return HashCodeUtility.GetHashForObjects(
                    SourceAp == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(SourceAp),
                    Initiator,
                    InitiatorType);
            }
        }
    }
}
