using System.Collections.Generic;

namespace DRAREREX.LanriNix.Support.Contracts
{
    /// <summary>
    /// The operation in support
    /// </summary>
    public interface IOperation
    {
        /// <summary>
        /// Is the operation available to the user
        /// </summary>
        bool IsHidden { get;}
        /// <summary>
        /// Operation name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Operation description
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Canceled or not the execution of the operation
        /// </summary>
        bool Canceled { get; }
        /// <summary>
        /// Execute the operation
        /// </summary>
        KeyValuePair<bool, int> Execute();
        /// <summary>
        /// Cancel the operation
        /// </summary>
        void CancelExecution();
    }
}
