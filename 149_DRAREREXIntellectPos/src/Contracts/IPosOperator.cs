/*
 * Read-only POS operator with a Guid id, a login and a name.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosOperator
    {
        Guid PosOperatorID { get; }
        string Login { get; }
        string Name { get; }
    }
}
