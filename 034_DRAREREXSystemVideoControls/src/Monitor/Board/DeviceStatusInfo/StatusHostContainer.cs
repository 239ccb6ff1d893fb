/*
 * Identifies a status host by name. Equality ignores case, so this container matches any
 * IStatusHostContainer whose name differs only in letter case.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
    public class StatusHostContainer : IStatusHostContainer, IEquatable<IStatusHostContainer>
    {
        /// <summary>
        /// Computed once in the constructor from the upper-cased name; Name is only assigned there,
        /// so the cached value stays in step with it.
        /// </summary>
        private readonly Int32 _hashCode;

        public string Name { get; private set; }

        public StatusHostContainer(string name)
        {
            Name      = Guard.ArgumentNotNullOrEmpty(name, "name");
            _hashCode = getNameHashCode();
        }
        
        public bool IsHostNameEqual(string name)
        {
            return String.Equals(Name, name, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool Equals(IStatusHostContainer other)
        {
            return other != null && IsHostNameEqual(other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // An object that is not an IStatusHostContainer becomes null through the cast and
            // compares unequal.
            return Equals(obj as IStatusHostContainer);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        private Int32 getNameHashCode()
        {
            return Name.ToUpper().GetHashCode();
        }
    }
}
