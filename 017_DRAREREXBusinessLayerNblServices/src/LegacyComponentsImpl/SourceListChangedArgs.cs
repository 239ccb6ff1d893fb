/*
 * Carries the bindings affected by a source-list change and the kind of change;
 * GroupArchiveIterator creates iterators for Add, removes them for Remove, and throws for anything
 * else.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class SourceListChangedArgs : EventArgs
    {
        public IEnumerable<MediaSourceGroupBinding> Bindings { get; }
        public ChangeAction ChangeAction { get; }

        public SourceListChangedArgs(IEnumerable<MediaSourceGroupBinding> bindings, ChangeAction changeAction)
        {
            Bindings = bindings;
            ChangeAction = changeAction;
        }
    }
}
