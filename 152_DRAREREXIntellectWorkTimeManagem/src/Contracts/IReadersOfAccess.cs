/*
 * Declares three read-only string properties that any implementer must supply.
 */
using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Contracts
{
    public interface IReadersOfAccess
    {
        string Id { get; }

        string Name { get; }

        string Type { get; }
    }
}
