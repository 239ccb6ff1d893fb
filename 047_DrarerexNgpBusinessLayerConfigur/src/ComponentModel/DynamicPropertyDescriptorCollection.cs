/*
 * A property descriptor collection that also indexes triggers by property name. On a value change
 * it first runs the exit actions of triggers whose condition held for the old value but not the
 * new one. It then runs the enter actions of triggers that hold only for the new value, so every
 * exit completes before any enter begins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    using garvito.ngp.Common;

    class DynamicPropertyDescriptorCollection: PropertyDescriptorCollection
    {
        private readonly Dictionary<string, List<Trigger>> _triggers = new Dictionary<string, List<Trigger>>();

        /// <summary>
        /// The collection starts empty; descriptors and triggers are added afterwards.
        /// </summary>
        public DynamicPropertyDescriptorCollection()
            :base(null)
        {
        }
       
        public void Add(Trigger trigger)
        {
            trigger.ArgumentNotNull("trigger");

            // A trigger with no property is dropped silently, because it has no name to be indexed
            // under.
            if (trigger.Property == null)
            {
                return;
            }

            List<Trigger> propertyTriggers;

            if (!_triggers.TryGetValue(trigger.Property.Name, out propertyTriggers))
            {
                propertyTriggers = new List<Trigger>();
                _triggers.Add(trigger.Property.Name, propertyTriggers);
            }

            propertyTriggers.Add(trigger);
        }
        

        public void CheckAndInvokeTriggers(IDynamicPropertiesContainer container, string propertyName, object oldValue, object newValue)
        {
            // Callers must pass differing values; DynamicPropertiesContainer.SetValue checks this
            // before calling.
            GuardBl.Verify(!object.Equals(oldValue, newValue), "oldValue != newValue");

            List<Trigger> propertyTriggers;
            if (_triggers.TryGetValue(propertyName, out propertyTriggers))
            {
                foreach (var trigger in propertyTriggers)
                {
                    var oldResult = trigger.CheckCondition(oldValue);
                    var newResult = trigger.CheckCondition(newValue);

                    // For example, with a condition of value greater than 5, a change from 7 to 3
                    // gives true then false, so the exit actions run.
                    if (oldResult && !newResult)
                    {
                        trigger.ExitActions.ForEach(a => a.Invoke(container));
                    }
                }

                foreach (var trigger in propertyTriggers)
                {
                    var oldResult = trigger.CheckCondition(oldValue);
                    var newResult = trigger.CheckCondition(newValue);

                    // For the same condition, a change from 3 to 7 gives false then true, so the
                    // enter actions run in this second pass.
                    if (!oldResult && newResult)
                    {
                        trigger.EnterActions.ForEach(a => a.Invoke(container));
                    }
                }
            }
        }
    }
}
