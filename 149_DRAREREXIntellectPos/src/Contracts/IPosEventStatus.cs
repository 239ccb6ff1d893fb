/*
 * Read-only event status with an enabled flag, name, description, and background and text colours
 * held as ints.
 */
using System;

using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEventStatus
    {
        Guid StatusID { get; }
        bool IsEnabled { get; }
        string Name { get; }
        string Description { get; }
        int BackColor { get; }
        int TextColor { get; }
    }
}
