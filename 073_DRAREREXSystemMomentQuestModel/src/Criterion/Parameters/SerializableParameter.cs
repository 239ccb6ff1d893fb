/*
 * Abstract base for criterion parameters. It serializes the enabled, visible and order-number
 * values and implements IParameter and INotifyPropertyChanged. Derived setters report changes with
 * OnPropertyChanged(() => Property); the expression and parameterless overloads both lead into the
 * string overload, which raises the event.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public abstract class SerializableParameter
        : SerializableObject
        , IParameter
        , INotifyPropertyChanged
    {
        private const string ENTRY_ENABLED = "enabled";

        private const string ENTRY_VISIBLE = "visible";

        private const string ORDER_NUMBER = "orderNumber";

        /// <summary>
        /// Both defaults are false, so a new parameter is disabled and hidden until set otherwise;
        /// the criteria here set both to true.
        /// </summary>
        private const bool DEFAULT_ENABLED = false;

        private const bool DEFAULT_VISIBILITY = false;

        [Serialize(ENTRY_ENABLED)]
        private bool _enabled;

        [Serialize(ENTRY_VISIBLE)]
        private bool _isVisible;

        [Serialize(ORDER_NUMBER)]
        private int _orderNumber;

        protected SerializableParameter()
        {
            _enabled = DEFAULT_ENABLED;
            _isVisible = DEFAULT_VISIBILITY;
        }

        /// <summary>
        /// The base receives VersionCheck.NoCheck, and the defaults from the parameterless
        /// constructor are not applied on this path.
        /// </summary>
        protected SerializableParameter(SerializationInfo info, StreamingContext context) : base(info, context, VersionCheck.NoCheck)
        {
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // The event fires on every assignment, even of the same value, unlike the derived
                // setters, which compare first.
                _enabled = value;
                OnPropertyChanged(() => Enabled);
            }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                OnPropertyChanged(() => IsVisible);
            }
        }

        public int OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                // OrderNumber is serialized, but changing it raises no PropertyChanged.
                _orderNumber = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot make the invocation fail. Null or empty names raise nothing.
            var handler = PropertyChanged;
            if (handler != null && !string.IsNullOrEmpty(propertyName))
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> expression)
        {
            // Only a member-access body yields a name; () => Enabled gives "Enabled", and any
            // other expression shape is silently ignored.
            var memberExpression = expression.Body as MemberExpression;

            if (memberExpression != null)
                OnPropertyChanged(memberExpression.Member.Name);
        }

        protected void OnPropertyChanged()
        {
            // The event is raised with the name "_", which matches none of this class's
            // properties.
            OnPropertyChanged("_");
        }
    }
}
