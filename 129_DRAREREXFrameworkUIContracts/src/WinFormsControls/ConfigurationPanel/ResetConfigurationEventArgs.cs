/*
 * Carries items and operation ids for a reset. Null inputs become empty collections; items are
 * copied into a new list, while the id list is kept as passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public class ResetConfigurationEventArgs : EventArgs
    {
        public IReadOnlyList<IDisplayableObject> Items { get; }
        public IReadOnlyList<string> OperationIds { get; }

        public ResetConfigurationEventArgs(IEnumerable<IDisplayableObject> items, IReadOnlyList<string> operationIds)
        {
            Items = (items?.ToList()) ?? new List<IDisplayableObject>();
            OperationIds = (operationIds ?? Array.Empty<string>());
        }
    }
}
