using System;
using System.Reactive.Subjects;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public abstract partial class BaseObjectDescriptor
    {
        private readonly Subject<bool> _removing = new Subject<bool>();

        /// <summary>
        /// Emits IsRemoving's new value each time it changes (111's archive volume descriptors pass on their unit's).
        /// </summary>
        public virtual IObservable<bool> Removing => _removing;
    }
}
