/*
 * Carries one property change to ObjectPropertyChanged listeners. It holds the wrapper descriptor,
 * that descriptor's name copied at construction, and the value read back after the change.
 */
using System;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
   
    public class ObjectPropertyChangedEventArgs : EventArgs
    {  
        public readonly PropertyDescriptorWrapper PropertyDescriptor;
        public readonly String PropertyName;
        public readonly Object Value;
        /// <summary>
        /// Defaults to false, which is also the value PropertyDescriptorWrapper passes when it
        /// raises the event.
        /// </summary>
        public readonly bool Creating;

        public ObjectPropertyChangedEventArgs(PropertyDescriptorWrapper propertyDescriptor, Object value, bool creating = false)
        {
            PropertyDescriptor = propertyDescriptor.ArgumentNotNull(nameof(propertyDescriptor));
            PropertyName = propertyDescriptor.Name;
            Value = value;
            Creating = creating;
        }

        /// <summary>
        /// Returns the property name and the new value in message.
        /// </summary>
        /// <returns></returns>
        public override string ToString() => $"Property - '{PropertyName}', Value - '{Value}'";
    }
}
