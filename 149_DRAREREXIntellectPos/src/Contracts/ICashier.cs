/*
 * Read-only cashier record with string id and name, plus optional hire and fire dates.
 */
using System;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface ICashier
    {
        string Id { get; }
        string Name { get; }
        DateTime? Hired { get; }
        DateTime? Fired { get; }
    }
}
