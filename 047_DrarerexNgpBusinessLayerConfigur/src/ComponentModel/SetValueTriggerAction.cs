/*
 * The basic trigger action: when invoked, it writes its stored value into one property of a
 * dynamic properties container.
 */
using System.ComponentModel;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class SetValueTriggerAction : ITriggerAction
    {
        private readonly PropertyDescriptor _property;
        private object _value;

        public SetValueTriggerAction(PropertyDescriptor property, object value)
        {
            GuardBl.ArgumentNotNull(property, "property");

            _property = property;
            _value = value;
        }

        public PropertyDescriptor Property
        {
            get
            {
                return _property;
            }
        }

        /// <summary>
        /// Writable so that decorators such as IntRangeSaverAction and EnumValueSaverAction can
        /// replace the value before invoking. A replacement stays in place for later invocations.
        /// </summary>
        public object Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        public virtual void Invoke(IDynamicPropertiesContainer container)
        {
            container.SetValue(Property, Value);
        }
    }
}
