/*
 * Read-only named status filter identified by a Guid, with a description.
 */
using System;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEventStatusFilter
    {
        Guid StatusFilterID { get; }
        string Name { get; }
        string Description { get; }
    }
}
