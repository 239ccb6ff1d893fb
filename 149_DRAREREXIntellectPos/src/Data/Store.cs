/*
 * Store identity behind IStore: equality and hashing depend only on Id, so two instances with the
 * same Id match whatever their Name.
 */
using System;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data
{
    public class Store : IStore, IEquatable<IStore>
    {
        #region IStore Members

        public string Id { get; internal set; }
        public string Name { get; internal set; }
        #endregion
        
        #region IEquatable<IStore> Members

        public bool Equals(IStore other)
        {
            // A null other returns false before Id is read.
            return other != null && Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion
    }
}
