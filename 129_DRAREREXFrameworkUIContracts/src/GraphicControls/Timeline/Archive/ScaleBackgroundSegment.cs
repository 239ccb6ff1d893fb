/*
 * Immutable background rectangle of a timeline scale, with a type and a shift number. It is
 * compared by value and can describe itself as help text for UI automation.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive
{
    public readonly struct ScaleBackgroundSegment : IUIAHelpTextSupport
    {
        public ScaleBackgroundSegment(Rectangle bounds, ScaleBackgroundType type, int shiftNumber)
        {
            Bounds = bounds;
            Type = type;
            ShiftNumber = shiftNumber;
        }

        public Rectangle Bounds { get; }
        public ScaleBackgroundType Type { get; }
        public int ShiftNumber { get; }

        public override bool Equals(object obj) {
            if (obj is ScaleBackgroundSegment bgSegment){
                return equals(bgSegment);
            }
            return false;
        }

        private bool equals(ScaleBackgroundSegment obj) {
            // All three members must match. The hash below mixes the same three, seeded with 23.
            return obj.Bounds.Equals(Bounds) && obj.ShiftNumber == ShiftNumber && obj.Type == Type;
        }

        public override int GetHashCode() => HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(23, Bounds), ShiftNumber), Type);

        public HelpText HelpText {
            get {
                // A new help-text object is built on every read, holding the bounds converted to
                // RectangleF, the type's enum name and the shift number.
                var rv = BaseHelpText.Fabric(this);
                rv.AddValue(nameof(Bounds), (RectangleF)Bounds);
                // Enum.GetName returns null for a value that has no named member.
                rv.AddValue(nameof(Type), Enum.GetName(Type.GetType(), Type));
                rv.AddValue(nameof(ShiftNumber), ShiftNumber);
                return rv;
            }
        }
    }
}
