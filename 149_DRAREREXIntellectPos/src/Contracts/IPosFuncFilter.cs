/*
 * Read-only named function filter identified by a Guid, with a description.
 */
using System;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosFuncFilter
    {
        Guid Id { get; }
        string Name { get; }
        string Description { get; }
    }
}
