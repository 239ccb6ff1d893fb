using System;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Members the unit descriptors (017's UnitTypeDescriptor and its kin, 111's descriptors) take from their base:
    /// the logger, the property lookups, the raise of one property's change, and the state of acquiring the dynamic
    /// properties (a device's values read from it while the editor is open).
    /// </summary>
    public abstract partial class BaseObjectDescriptor
    {
        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        public bool HasProperty(PropertyName propertyName)
        {
            return FindProperty(propertyName) != null;
        }

        /// <summary>
        /// Raises the change of the property with its current value; the editing status is worked out again unless
        /// the caller does that itself.
        /// </summary>
        protected void OnObjectPropertyChanged(PropertyDescriptorWrapper propertyDescriptor, bool fireEditingStatusUpdate = true)
        {
            if (fireEditingStatusUpdate)
            {
                UpdateEditingStatus();
            }
            OnObjectPropertyChanged(new ObjectPropertyChangedEventArgs(propertyDescriptor, propertyDescriptor.Value));
        }

        /// <summary>
        /// Finds the grid's wrapper of the property (the wrapper itself or the one wrapping it).
        /// </summary>
        protected bool TryGetPropertyWrapper(PropertyDescriptor property, out PropertyDescriptorWrapper wrapper)
        {
            wrapper = Properties.FirstOrDefault(p => p == property || p.WrappedProperty == property);
            return wrapper != null;
        }

        protected bool IsAcquiringDynamicProperties { get; private set; }

        protected event EventHandler AcquiringDynamicPropertiesStarted;

        protected event EventHandler AcquiringDynamicPropertiesEnded;

        protected void BeginAcquiringDynamicProperties()
        {
            IsAcquiringDynamicProperties = true;
            AcquiringDynamicPropertiesStarted.Call(this);
        }

        protected void EndAcquiringDynamicProperties()
        {
            IsAcquiringDynamicProperties = false;
            AcquiringDynamicPropertiesEnded.Call(this);
        }
    }
}
