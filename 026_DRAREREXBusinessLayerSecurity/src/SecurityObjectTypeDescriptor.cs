/*
 * Base for grid descriptors that wrap one security object of type T, adding a read-only flag, the
 * owning security manager and identity through Sid and Uid. Equality follows the wrapped object
 * and hashing follows its Sid. Removal is tracked and broadcast through Removing and counted as a
 * change. Update swaps in a new wrapped object once the object exists. Derived classes supply Save
 * and their own properties.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public abstract class SecurityObjectTypeDescriptor<T> :
        BaseObjectDescriptor, ISecurityObjectTypeDescriptor where T : ISecurityObject
    {
        protected SecurityObjectTypeDescriptor(bool isCreating, T securityObject, bool isReadOnly,
            ISecurityManager securityManager)
            : base(isCreating, securityObject)
        {
            IsReadOnly = isReadOnly;
            SecurityManager = securityManager;
        }

        protected bool IsReadOnly { get; }

        public ISecurityManager SecurityManager { get; }

        public string Domain => SecurityManager.Domain;

        public T SecurityObject => (T) WrappedObject;

        public override bool Equals(object other)
        {
            return Equals(other as ISecurityObjectTypeDescriptor);
        }

        public bool Equals(ISecurityObjectTypeDescriptor other)
        {
            if (other == null) return false;
            if (other == this) return true;
            // Descriptors with different T never compare equal, even when they wrap equal objects.
            return other is SecurityObjectTypeDescriptor<T> local && local.SecurityObject.Equals(SecurityObject);
        }

        public override int GetHashCode()
        {
            // Equals relies on the object's own Equals while the hash uses Sid, so wrapped objects
            // that compare equal must share a Sid for hashed collections to work.
            return Sid.GetHashCode();
        }

        public Guid Sid => SecurityObject.Sid;

        public string Uid => SecurityObject.Uid;

        [LocalizedDisplayName(typeof(PropertyName))]
        [LocalizedDescription(typeof(PropertyName))]
        [LocalizedCategory(typeof(PropertyName))]
        [DisplayOrder(1)]
        public string Name
        {
            get { return GetPropertyValue<string>(PropertyName.Name); }
            set { SetPropertyValue(PropertyName.Name, value); }
        }

        public abstract void Save();

        private readonly System.Reactive.Subjects.Subject<bool> _removing = new System.Reactive.Subjects.Subject<bool>();

        public IObservable<bool> Removing => _removing;

        public override bool IsRemoving
        {
            get => base.IsRemoving;
            set
            {
                // Setting the same value returns early, so Removing emits only real changes. Each
                // change is emitted after the editing status has been refreshed.
                if (base.IsRemoving == value) return;
                base.IsRemoving = value;
                UpdateEditingStatus();
                _removing.OnNext(value);
            }
        }

        /// <summary>
        /// An object marked for removal has a change to save (Save sends the removal) even with no property edited.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            // Example: an object that is unedited but marked for removal gets no change from the
            // base, and the OR adds the modified status.
            return base.HasChanges() | EditingStatus.GetModifiedStatus(IsRemoving);
        }

        public void Validate()
        {
            foreach (var property in Properties)
            {
                foreach (var validator in Extenders.OfType<IPropertyValidator>())
                {
                    // Each validator sees each property with its current value, so 3 properties
                    // and 2 validators make 6 calls.
                    validator.Validate(this, new ObjectPropertyChangedEventArgs(property, property.GetValue(this)));
                }
            }
            UpdateEditingStatus();
        }

        public override void Update(object wrappedObject)
        {
            // A disposed descriptor ignores updates. Otherwise, from this point the object is
            // treated as existing rather than being created.
            if (IsDisposed) return;

            IsCreating = false;
            WrappedObject = wrappedObject;
        }

        public override string ToString()
        {
            return Name;
        }

        public override void Dispose()
        {
            // Cleanup is disposed before the base class disposes.
            Cleanup.Dispose();
            base.Dispose();
        }
    }
}
