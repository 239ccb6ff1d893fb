/*
 * Wraps the write of a branch default so that an integer still inside the branch's new bounds is
 * kept. When the wrapped property carries a VariableValueRangeAttribute, it first runs the actions
 * that set the minimum and maximum control properties, then reads them back along with the current
 * value.
 */
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class IntRangeSaverAction : BaseTriggerActionDecorator
    {
        private readonly IEnumerable<ITriggerAction> _rangeTriggers;

        public IntRangeSaverAction(ITriggerAction parent, IEnumerable<ITriggerAction> rangeTriggerActions)
            : base(parent)
        {
            _rangeTriggers = GuardBl.ArgumentNotNull(rangeTriggerActions, "rangeTriggers");
        }

        public override void Invoke(IDynamicPropertiesContainer container)
        {
            var attribute = Parent.Property.Attributes[typeof(VariableValueRangeAttribute)] as VariableValueRangeAttribute;

            if (attribute != null)
            {
                foreach (var action in _rangeTriggers)
                {
                    action.Invoke(container);
                }

                object minimumValue = container.GetValue(container.GetDynamicProperties().Find(attribute.PropertyNameOfMinimumValue));
                object maximumValue = container.GetValue(container.GetDynamicProperties().Find(attribute.PropertyNameOfMaximumValue));

                object val = container.GetValue(Parent.Property);
                // The wrapped action takes the current value only when all three are ints and min
                // <= value <= max. For example, bounds 1..10 keep 7, while 15 lets the branch
                // default be written. Without the attribute, the range actions are skipped and the
                // wrapped action runs unchanged.
                if (val is int && minimumValue is int && maximumValue is int)
                {
                    int currentValue = (int)val;
                    if (currentValue >= (int)minimumValue
                        && currentValue <= (int)maximumValue)
                    {
                        Parent.Value = val;
                    }
                }
            }

            Parent.Invoke(container);
        }
    }
}
