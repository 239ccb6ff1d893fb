#pragma block-scoped-namespace
namespace DRAREREX.BusinessLayer.Contracts
{
    using DRAREREX.Framework.Utility;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Определяет уникальный идентификатор события лица
    /// </summary>
    [DebuggerDisplay("ID={Id}, Timestamp={Timestamp}")]
    public struct FaceId 
    {
        /// <summary>
        /// Default value with an empty Guid; IsEmpty is true for it.
        /// </summary>
        public static readonly FaceId Empty = new FaceId ();

        /// <summary>
        /// Уникальный идентификатор лица для конкретного процесса
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Время события лица
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Идентификатор компонента, на котором сгенерированы данные лица
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Checks only Id, so a value with an empty Id but a set host or time still counts as
        /// empty.
        /// </summary>
        public bool IsEmpty =>
            Id == Guid.Empty;

        #region description overrides

        /// <summary>
        /// Compares all three fields, so two ids with the same Guid but different hosts or times
        /// are not equal.
        /// </summary>
        public static bool operator ==(FaceId left, FaceId right)
        {
            return left.Id == right.Id &&
                   left.HostName == right.HostName &&
                   left.Timestamp == right.Timestamp;
        }

        public static bool operator !=(FaceId left, FaceId right)
        {
            return !(left==right);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>true if obj is an instance of <see cref="FaceId"/> and equals the value of this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            FaceId other;
            if (obj is FaceId) other = (FaceId)obj;
            else return false;
            return this == other;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Uses the same three fields as equality, which keeps hashing consistent with ==.
            return HashCodeUtility.GetHashForObjects(this.Id, this.HostName, this.Timestamp);
        }
        #endregion
    }
}
