using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>
    /// Stores the property information.
    /// </summary>
    [Serializable]
    public sealed class PropertyEntry
    {
        private bool _error = true;
        private readonly PropertyInfo _propertyInfo;
        private object _value;
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<PropertyEntry>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyEntry"/> class.
        /// </summary>
        /// <param name="propertyInfo">The PropertyInfo object to collect info from.</param>
        public PropertyEntry(PropertyInfo propertyInfo)
            : this(propertyInfo, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyEntry"/> class.
        /// </summary>
        /// <param name="propertyInfo">The PropertyInfo object used to get the property values.</param>
        /// <param name="target"></param>
        public PropertyEntry(PropertyInfo propertyInfo, object target)
        {
            _propertyInfo = Guard.ArgumentNotNull(propertyInfo, "propertyInfo");
            if (target != null)
                ReadValue(target);
        }
        /// <summary>
        /// Gets the PropertyInfo object to collect info from.
        /// </summary>
        private PropertyInfo PropertyInfo => _propertyInfo;

        /// <summary>
        /// Gets the value type.
        /// </summary>
        private Type Type => _propertyInfo.PropertyType;

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                if (checkValue(false))
                    _error = false;
            }
        }
        /// <summary>
        /// Gets or sets the property error state.
        /// </summary>
        public bool Error
        {
            get { return _error; }
            set { _error = value; }
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                if (obj is PropertyInfo)
                    return _propertyInfo.Equals(obj);

                var other = obj as PropertyEntry;
                if (other != null)
                    return _propertyInfo.Equals(other.PropertyInfo);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return _propertyInfo.GetHashCode();
        }
        /// <summary>
        /// Reads the value from target object.
        /// </summary>
        /// <param name="target">An object to get the value from.</param>
        public void ReadValue(object target)
        {
            try
            {
                if (target != null)
                {
                    _value = _propertyInfo.GetValue(target, null);
                    if (checkValue(true))
                    {
                        _error = false;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Cannot read property value from target object");
                _error = true;
            }
        }
        /// <summary>
        /// Writes the value to the target object.
        /// </summary>
        /// <param name="target"></param>
        public void WriteValue(object target)
        {
            try
            {
                if (target != null && !_error)
                {
                    if (_propertyInfo.PropertyType == typeof(Font))
                    {
                        if (_value is ThemeFont themeFont)
                        {
                            _value = themeFont.GetFont();
                        }
                    }
                    _propertyInfo.SetValue(target, _value, null);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Cannot write property value to target object");
                _error = true;
            }
        }
        private void PrepareForSerialize()
        {
            checkValue(false);
        }

        public override string ToString()
        {
            return _propertyInfo.Name + " [" + _propertyInfo.PropertyType.Name + "]";
        }

        #region serialization

        [OnSerializing]
        private void onSerializing(StreamingContext context)
        {
            PrepareForSerialize();
        }

        #endregion

        #region private members

        private bool checkValue(bool throwException)
        {
            if (_value != null && !_value.GetType().IsSerializable)
            {
                _value = null;
                _error = true;
                if (throwException)
                {
                    throw new InvalidOperationException(
                        string.Format("[Skin]: The type of the specified property value is not serializable. Type: {0}", Type));
                }
                return false;
            }
            return true;
        }

        #endregion
    }
}
