/*
 * Event data with the name and description of an operation about to run; a null name is rejected,
 * while the description may be null.
 */
using System;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.LanriNix.Support.OperationExecutor
{
    public class OperationStartedEventArgs : EventArgs
    {
        public string Name { get; }

        public string Description { get; }

        public OperationStartedEventArgs(string name, string description)
        {
            Name = name.ArgumentNotNull(nameof(name));
            Description = description;
        }
    }
}
