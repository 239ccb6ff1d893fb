/*
 * Keeps a property's chosen enumerated value meaningful when a trigger swaps its list of allowed
 * values. It snapshots the old list from the enum control property, runs the action that installs
 * the new list, and then snapshots again. If the current value is in the old list, it makes the
 * wrapped action write the new entry with the same display text. The wrapped action always runs
 * last.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class EnumValueSaverAction : BaseTriggerActionDecorator
    {
        private readonly ITriggerAction _enumTriggerAction;

        public EnumValueSaverAction(ITriggerAction parent, ITriggerAction enumTriggerAction)
            : base(parent)
        {
            _enumTriggerAction = GuardBl.ArgumentNotNull(enumTriggerAction, "enumTriggerAction");
        }

        public override void Invoke(IDynamicPropertiesContainer container)
        {
            IEnumerable<PropertyValue> previousPropertyValues = getPropertyValuesFromEnumAttribute(container);

            _enumTriggerAction.Invoke(container);

            IEnumerable<PropertyValue> currentPropertyValues = getPropertyValuesFromEnumAttribute(container);

            object currentValue = container.GetValue(Property);

            foreach (var prevPropertyValue in previousPropertyValues)
            {
                // With old list {1 "Low", 2 "High"}, current value 2 and new list {10 "Low", 20
                // "High"}, the wrapped value becomes 20. Without a display-text match it keeps its
                // own value, and with several matches the last one wins.
                if (prevPropertyValue.Value.Equals(currentValue))
                {
                    string displayValue = prevPropertyValue.DisplayValue;
                    foreach (var currPropertyValue in currentPropertyValues)
                    {
                        if (currPropertyValue.DisplayValue == displayValue)
                        {
                            Parent.Value = currPropertyValue.Value;
                        }
                    }
                }
            }

            Parent.Invoke(container);
        }

        private IEnumerable<PropertyValue> getPropertyValuesFromEnumAttribute(IDynamicPropertiesContainer container)
        {
            var enumAttribute = Property.Attributes[typeof(VariableValueEnumAttribute)] as VariableValueEnumAttribute;
            if (enumAttribute != null)
            {
                PropertyDescriptor propertyDescriptor = container.GetDynamicProperties().Find(enumAttribute.PropertyName);
                if (propertyDescriptor != null)
                {
                    // Anything other than a PropertyValue[] in the control yields an empty list,
                    // which disables the remapping. The copy keeps the snapshot separate from the
                    // stored array.
                    var propertyValues = container.GetValue(propertyDescriptor) as PropertyValue[];
                    if (propertyValues != null)
                    {
                        return new List<PropertyValue>(propertyValues);
                    }
                }
            }

            return Enumerable.Empty<PropertyValue>();
        }
    }
}
