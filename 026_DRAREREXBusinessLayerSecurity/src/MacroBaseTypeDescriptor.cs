/*
 * Base for property-grid descriptors whose rows can themselves carry nested descriptors through
 * IMacroPropertyDescriptor.Descriptor. Rows come from the subclass's
 * GetObjectPropertiesCollection. For each row with a nested descriptor, the child's
 * ObjectPropertyChanged is forwarded to this object's OnObjectPropertyChanged and its editing
 * status is subscribed to, so edits made in a child surface at this level. HasChanges merges the
 * children's EditingStatus into the base result with bitwise OR and stops on Invalid. Update
 * fetches a new collection, passes it to the base Update, then subscribes to and refreshes each
 * child in turn.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.BusinessLayer.Security
{
    public abstract class MacroBaseTypeDescriptor : BaseObjectDescriptor
    {
        /// <summary>
        /// The same role is given to the base, and it is kept here so that subclasses can build
        /// child descriptors for that role through Role.
        /// </summary>
        readonly IRole _role;

        protected MacroBaseTypeDescriptor(bool isCreating, IRole role)
            : base(isCreating, role)
        {
            _role = role;
        }

        protected IRole Role
        {
            get { return _role; }
        }

        protected override void Update()
        {
            // The collection is requested again rather than reused; in the shown subclass this
            // creates new rows and new child descriptors, so the subscriptions below attach to
            // those new children.
            IList<PropertyDescriptor> objectPropertiesCollection = GetObjectPropertiesCollection();

            Update(objectPropertiesCollection);

            // The foreach casts every element to IMacroPropertyDescriptor, so each returned row
            // must implement it or InvalidCastException is thrown.
            foreach (IMacroPropertyDescriptor macroPropertyDescriptor in objectPropertiesCollection)
            {
                if (macroPropertyDescriptor.Descriptor == null)
                {
                    continue;
                }

                macroPropertyDescriptor.Descriptor.ObjectPropertyChanged += macroTypeDescriptor_ObjectPropertyChanged;
                SubscribeToEditingStatusChangedOf(macroPropertyDescriptor.Descriptor);
                // Each child is refreshed from its own wrapped object once its events are hooked,
                // so any changes it raises during the refresh reach this level.
                macroPropertyDescriptor.Descriptor.Update(macroPropertyDescriptor.Descriptor.WrappedObject);
            }
        }

        protected override EditingStatus HasChanges()
        {
            EditingStatus result = base.HasChanges();

            // An Invalid status from the base ends the check at once, without asking the children.
            if (result == EditingStatus.Invalid)
            {
                return result;
            }

            foreach (PropertyDescriptorWrapper descriptorWrapper in GetProperties())
            {
                IMacroPropertyDescriptor propertyDescriptor = descriptorWrapper.WrappedProperty as IMacroPropertyDescriptor;

                if (propertyDescriptor == null || propertyDescriptor.Descriptor == null)
                {
                    continue;
                }

                // Statuses are OR-ed together; the check below uses equality, so the loop stops
                // only when the combined flags equal Invalid exactly.
                result |= propertyDescriptor.Descriptor.EditingStatus;

                if (result == EditingStatus.Invalid)
                {
                    break;
                }
            }

            return result;
        }

        protected override void InitializePropertyDescriptors()
        {
            IList<PropertyDescriptor> objectPropertiesCollection = GetObjectPropertiesCollection();

            foreach (PropertyDescriptor propertyDescriptor in objectPropertiesCollection)
            {
                // Every row is added before the test, so rows without a nested descriptor still
                // appear in the grid.
                AddObjectProperty(propertyDescriptor);

                IMacroPropertyDescriptor macroPropertyDescriptor = propertyDescriptor as IMacroPropertyDescriptor;

                if (macroPropertyDescriptor == null || macroPropertyDescriptor.Descriptor == null)
                {
                    continue;
                }

                macroPropertyDescriptor.Descriptor.ObjectPropertyChanged += macroTypeDescriptor_ObjectPropertyChanged;
                SubscribeToEditingStatusChangedOf(macroPropertyDescriptor.Descriptor);
            }
        }

        void macroTypeDescriptor_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            // The child's arguments are passed on unchanged, and subclasses that override this
            // method can react to them, as MacroDomainTypeDescriptor does to recompute its Value.
            OnObjectPropertyChanged(e);
        }
    }
}
