/*
 * Pairs a condition, made of a property and the value it must equal, with the list of actions to
 * run on entering the condition and the list to run on leaving it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class Trigger
    {
        private readonly PropertyDescriptor _property;
        private readonly object _value;

        private readonly List<ITriggerAction> _enterActions = new List<ITriggerAction>();

        private List<ITriggerAction> _exitActions = new List<ITriggerAction>();

        public Trigger(PropertyDescriptor property, object value)
        {
            _property = property;
            _value = value;
        }

        public List<ITriggerAction> EnterActions
        {
            get
            {
                return _enterActions;
            }
        }

        public List<ITriggerAction> ExitActions
        {
            get
            {
                return _exitActions;
            }

            set
            {
                _exitActions = value;
            }
        }

        public PropertyDescriptor Property
        {
            get
            {
                return _property;
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Uses object.Equals, so two nulls match. The default trigger, built with a null value,
        /// therefore matches a null variable.
        /// </summary>
        public bool CheckCondition(object variable)
        {
            return object.Equals(_value, variable);
        }
    }
}
