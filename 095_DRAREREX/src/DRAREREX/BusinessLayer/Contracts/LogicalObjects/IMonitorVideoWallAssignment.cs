using DRAREREX.BusinessLayer.Contracts.Save;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Monitor placement; equality and serialization are part of the contract.
    /// </summary>
    public interface IMonitorVideoWallAssignment : IEquatable<IMonitorVideoWallAssignment>, ISerializable
    {
        // This can be local assignment or video wall assignment
        int Number { get; }
        /// <summary>
        /// Position of the monitor on the desktop or wall.
        /// </summary>
        Point Location { get; set; }
    }
}
