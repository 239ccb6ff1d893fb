/*
 * Read-only event-processing scenario identified by both a Guid and an int number, with name,
 * description and comment.
 */
using System;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEventProcessingScenario
    {
        Guid Id { get; }
        int Number { get; }
        string Name { get; }
        string Description { get; }
        string Comment { get; }
    }
}
