using System;
using DRAREREX.Framework.Utility;


namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Contains information about the properties of the map
    /// </summary>
    public class MapListItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MapListItem(System.Guid id, string name, MapSharing sharing)
        {
            Id = id;
            // A null name is stored as empty, so GetHashCode never calls into a null Name.
            Name = name ?? string.Empty;
            Sharing = sharing;
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public System.Guid Id { get; }
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Sharing
        /// </summary>
        public MapSharing Sharing { get; }

        public override bool Equals(object obj)
        {
            var other = obj as MapListItem;

            // Sharing is compared with MapSharing's ==, which ignores the order of roles.
            return other is not null
            && this.Id == other.Id
            && this.Name == other.Name
            && this.Sharing == other.Sharing;
        }

        public override int GetHashCode()
        {
            // Sharing is left out of the hash, so items that differ only in sharing get the same
            // hash.
            return this.Id.GetHashCode() ^ this.Name.GetHashCode();
        }
    }

    /// <summary>
    /// Defines the parameters of the sharing of maps
    /// </summary>
    [Serializable]
    public struct MapSharing
    {
        /// <summary>
        /// Kind of sharing
        /// </summary>
        public MapSharingKind Kind;
        /// <summary>
        /// Sharing for roles
        /// </summary>
        public Guid[] SharedRoles;
        /// <summary>
        /// Kind of sharing
        /// </summary>
        public Guid Owner;

        public static bool operator ==(MapSharing left, MapSharing right)
        {
            // Roles are compared ignoring order, so {A, B} equals {B, A}. Kind and Owner must
            // match exactly.
            return
                (left.Kind == right.Kind) &&
                left.SharedRoles.CollectionEqualsWithoutOrder(right.SharedRoles) &&
                left.Owner == right.Owner;
        }

        public static bool operator !=(MapSharing left, MapSharing right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MapSharing))
            {
                return false;
            }
            // Delegates to == so both kinds of equality follow the same rules.
            return (MapSharing)obj == this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
