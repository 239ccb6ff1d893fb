/*
 * Store with string id and name; implementers must also supply IEquatable<IStore> equality.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IStore : IEquatable<IStore>
    {
        string Id { get; }
        string Name { get; }
    }

    
}
