/*
 * Holds a value together with the display id, display name and host name used to show it, and
 * builds a combined label from them. Equality and hashing use only DisplayName, DisplayId and
 * Value. Two instances that differ only in HostName, DetailCase or DetailValue therefore count as
 * equal.
 */
#nullable enable

using System;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    public struct MacroComponentNamedValue<T> : IFriendlyNamedValueObject<T>, IEquatable<MacroComponentNamedValue<T>>
    {
        private DisplayId _displayId;

        public string DisplayName
        {
            get; set;
        }

        public DisplayId DisplayId
        {
            // A default struct has no id value. The null is replaced with an empty string, so
            // callers get an empty DisplayId rather than one wrapping null.
            get => (DisplayId)(_displayId.Value ?? "");
            set => _displayId = value;
        }

        public string DisplayIdWithName
        {
            // Picks the label from whichever parts are present, then adds the host prefix.
            // Example: HostName "srv", DisplayId "3.1" and DisplayName "Mic" give "srv/3.1.Mic".
            // With an empty id the result is "srv/Mic", and with no host it is "3.1.Mic".
            get
            {
                if (DisplayId.IsEmpty)
                    return concatWithHostNameIfNeeded(
                        DisplayName);

                if (string.IsNullOrEmpty(DisplayName))
                    return concatWithHostNameIfNeeded(DisplayId);

                return concatWithHostNameIfNeeded(
                    $"{DisplayId}.{DisplayName}");
            }
        }

        private string concatWithHostNameIfNeeded(
            string displayName)
                => HostName.IsNullOrEmpty() ? displayName :
                    $"{HostName}/{displayName}";

        public T Value
        {
            get; set;
        }

        public Component.DetailOneofCase DetailCase
        {
            get; set;
        }

        public object? DetailValue
        {
            get; set;
        }

        public string HostName
        {
            get; set;
        }

        public bool Equals(MacroComponentNamedValue<T> other) => string.Equals(DisplayName, other.DisplayName)
                                                                 && Equals(DisplayId, other.DisplayId)
                                                                 && Equals(Value, other.Value);

        public override bool Equals(object? obj)
        {
            if (obj is null)
                return false;

            if (obj is MacroComponentNamedValue<T> structure)
                return Equals(structure);

            return false;
        }

        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(DisplayName, DisplayId, Value);
    }
}
