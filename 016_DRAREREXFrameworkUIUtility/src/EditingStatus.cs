/*
 * Models the state of an edit as one of three ordered severities that can be combined, so a
 * composite form can fold its parts' statuses into one result. Unchanged ranks below Changed,
 * which ranks below Invalid. The `|` operator and Merge keep the more severe value. Equality and
 * hashing compare only the stored byte.
 */
using System;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The three fixed instances are the only values the shown code creates.
    /// `default(EditingStatus)` holds 0 and so equals Unchanged.
    /// </summary>
    [Serializable]
    public readonly struct EditingStatus : IEquatable<EditingStatus>
    {
        private const byte UNCHANGED = 0;

        private const byte CHANGED = 1;

        private const byte INVALID = 2;

        public static readonly EditingStatus Unchanged = new EditingStatus(UNCHANGED);

        public static readonly EditingStatus Changed = new EditingStatus(CHANGED);

        public static readonly EditingStatus Invalid = new EditingStatus(INVALID);

        private readonly byte _value;

        private EditingStatus(byte value)
        {
            _value = value;
        }

        /// <summary>
        /// Returns whichever status has the larger byte, so Changed.Merge(Invalid) and
        /// Invalid.Merge(Changed) both give Invalid. On equal values the argument is returned,
        /// which is equivalent.
        /// </summary>
        public EditingStatus Merge(EditingStatus editingStatus)
        {
            return
                _value <= editingStatus._value
                    ? editingStatus
                    : this;
        }

        /// <summary>
        /// Maps a plain modified flag onto the two non-error states. It never yields Invalid.
        /// </summary>
        public static EditingStatus GetModifiedStatus(bool isModified)
        {
            return
                isModified
                    ? Changed
                    : Unchanged;
        }

        public bool Equals(EditingStatus editingStatus)
        {
            return _value == editingStatus._value;
        }

        /// <summary>
        /// Resolves to the static object.Equals, which boxes both operands and reaches the override
        /// below.
        /// </summary>
        public static bool operator !=(EditingStatus first, EditingStatus second)
        {
            return !Equals(first, second);
        }

        public static bool operator ==(EditingStatus first, EditingStatus second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Lets callers fold statuses, for example `Unchanged | Changed | Unchanged` gives Changed.
        /// </summary>
        public static EditingStatus operator |(EditingStatus first, EditingStatus second)
        {
            return first.Merge(second);
        }

        public override bool Equals(object obj)
        {
            return obj is EditingStatus && Equals((EditingStatus)obj);
        }

        public override int GetHashCode()
        {
            // The hash is the byte itself, 0 to 2 for the named values, which is consistent with
            // Equals.
            return _value;
        }

        public override string ToString()
        {
            switch(_value)
            {
                case UNCHANGED:
                    {
                        return "Unchanged";
                    }

                case CHANGED:
                    {
                        return "Changed";
                    }

                case INVALID:
                    {
                        return "Invalid";
                    }

                // Any other byte is reported through Guard.ThrowValueNotSupported. If that call
                // returns, the struct's default ToString is used.
                default:
                    {
                        Guard.ThrowValueNotSupported(_value, "EditingStatus");
                        break;
                    }
            }

            return base.ToString();
        }
    }
}
