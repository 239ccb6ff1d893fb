using System;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class UnitProperty : IUnitProperty
    {
        private string _name;
        private Type _propertyType;
        private string _localizationKey;
        private object _defaultValue;
        private bool _isReadOnly;
        private bool _isRequiresReboot;
        private Range _range;
        private bool _isDirectoryPath;
        private bool _isFilePath;
        private bool _isAncillary;
        private bool _isOperation;
        private bool _isEvent;
        private string _eventId;
        private string _operationId;
        private string _eventType;
        private bool _isGroup;

        /// <summary>
        /// Gives the default for a property created without an explicit one: zero or false for
        /// value types, an empty array for string[], otherwise null.
        /// </summary>
        static object getDefault(Type type)
        {
            GuardBl.ArgumentNotNull(type, "type");

            if (type == typeof(int))
                return 0;

            if (type == typeof(bool))
                return false;

            if (type == typeof(double))
                return 0.0;

            // Any other value type gets its zero-initialized instance.
            if (type.IsValueType)
                return Activator.CreateInstance(type);

            if (type == typeof(string[]))
                return new string[0];

            return null;
        }

        public UnitProperty(string name, Type propertyType)
            : this(name,propertyType,null, getDefault(propertyType), false)
        {
        }

        public UnitProperty(string name, Type propertyType, string localizationKey)
            : this(name, propertyType, localizationKey, getDefault(propertyType), false)
        {
        }

        public UnitProperty(string name, Type propertyType, string localizationKey, object defaultValue)
            : this(name, propertyType, localizationKey, defaultValue, false)
        {
        }

        public UnitProperty(string name, Type propertyType, string localizationKey, object defaultValue, bool isReadOnly)
            : this(name, propertyType, localizationKey, defaultValue, isReadOnly, false)
        {
        }

        public UnitProperty(string name, Type propertyType, string localizationKey, object defaultValue, bool isReadOnly, bool isRequiresReboot)
        {
            _name = GuardBl.ArgumentNotNullOrEmpty(name, "name");
            _propertyType = GuardBl.ArgumentNotNull(propertyType, "propertyType");
            _localizationKey = localizationKey;
            _defaultValue = defaultValue;
            _isReadOnly = isReadOnly;
            _isRequiresReboot = isRequiresReboot;
        }

        #region IUnitProperty Members

        public string Name
        {
            get { return _name; }
        }

        public Type PropertyType
        {
            get { return _propertyType; }
        }
        
        public object DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public bool HasDefaultValue
        {
            get { return (DefaultValue != null); }
        }

        public bool IsReadOnly
        {
            get
            {
                // A property also counts as read-only when it is a group or when its enumeration
                // offers fewer than two choices, since there is nothing to pick.
                return _isReadOnly || _isGroup || (this.ValueEnum != null && this.ValueEnum.Values.Length < 2);
            }
            set { _isReadOnly = value; }
        }

        public bool IsRequiredReboot
        {
            get { return _isRequiresReboot; }
            set { _isRequiresReboot = value; }
        }

        public string LocalizationKey
        {
            get 
            {
                if (!string.IsNullOrEmpty(_localizationKey))
                {
                    return _localizationKey;
                }

                // Without a localization key the property name is used as the key.
                return this.Name;
            }
            set { _localizationKey = value; }
        }

        public Range Range
        {
            get { return _range; }
            protected set { _range = value; }
        }

        public bool HasRange
        {
            get { return _range != null; }
        }

        public void SetRange(Range range)
        {
            this.Range = range;
        }

        /// <summary>
        /// Возвращает массив значений для перечисляемых свойств и для свойств с плавающей точкой(float, double и т.п.)
        /// или свойств, тип которых относится к значимым типам.
        /// Но эти значения должны быть заранее заданы в конфигурационном файле.
        /// </summary>
        public virtual PropertyValue[] Values
        {
            // The base class has no list of values; subclasses override this.
            get { return null; }
        }

        /// <summary>
        /// Массив для локализованных значений перечисляемых свойств и для свойств с плавающей точкой(float, double и т.п.)
        /// или свойств, тип которых относится к значимым типам.
        /// </summary>
        public virtual object[] LocalizedValues
        {
            get 
            {
                // For string and int, a list of values is preferred over the enumeration; for
                // other types only the enumeration is used.
                if (this.PropertyType == typeof(string) || this.PropertyType == typeof(int))
                {
                    if (this.Values != null)
                        return this.Values;
                }

                if (this.ValueEnum == null)
                    return null;

                return this.ValueEnum.Values;
            }
        }

        /// <summary>
        /// Объект значений перечисляемых свойств или свойств, тип которых относится к значимым типам.
        /// </summary>
        public virtual ValueEnum ValueEnum
        {
            get { return null; }
        }

        public bool HasValueEnum
        {
            get { return (this.ValueEnum != null); }
        }

        public virtual bool IsArray
        {
            get { return false; }
        }

        /// <summary>
        /// Указывает, что свойство содержит полный путь к папке
        /// </summary>
        public bool IsDirectoryPath
        {
            get { return _isDirectoryPath; }
            internal set { _isDirectoryPath = value; }
        }

        /// <summary>
        /// Указывает, что свойство содержит полный путь к файлу
        /// </summary>
        public bool IsFilePath
        {
            get { return _isFilePath; }
            internal set { _isFilePath = value; }
        }

        /// <summary>
        /// Дополнительное свойство
        /// </summary>
        public bool IsAncillary
        {
            get { return _isAncillary; }
            set { _isAncillary = value; }
        }

        /// <summary>
        /// Обобщенное свойство
        /// </summary>
        public bool IsGeneric
        {
            get;
            set;
        }

        public bool IsOperation
        {
            get { return _isOperation; }
            internal set { _isOperation = value; }
        }

        public string OperationId
        {
            get { return _operationId; }
            internal set { _operationId = value; }
        }

        public bool IsEvent
        {
            get { return _isEvent; }
            internal set { _isEvent = value; }
        }

        public string EventId
        {
            get { return _eventId; }
            internal set { _eventId = value; }
        }

        public string EventType
        {
            get { return _eventType; }
            internal set { _eventType = value; }
        }

        public bool IsGroup
        {
            get { return _isGroup; }
            set { _isGroup = value; }
        }
        #endregion

        public static UnitProperty CreateEventUnitProperty(string name, string eventId, string eventType)
        {
            // Every event property has the name "event"; the name argument is used as its
            // localization key.
            return new UnitProperty("event", typeof(string), name) { IsEvent = true, EventId = eventId, EventType = eventType };
        }

        public static UnitProperty CreateOperationUnitProperty(string name, string id)
        {
            // Every operation property has the name "operation"; the name argument is used as its
            // localization key.
            return new UnitProperty("operation", typeof(string), name) { IsOperation = true, OperationId = id };
        }

        public static bool IsEqualsName(string first, string second)
        {
            // You cannot write pass by pass volumes with feed value 0,19(found in WFM8 firmware)
            // There is a slider elementwith the calibration property autoCalibration/zoomStep/offsetPercent/offsetPercent
            // Since there are two different properties - offsetPercent and autoCalibration/zoomStep/offsetPercent/offsetPercent
            // both with the same name offsetPercent the lower one was not displayed on GUI and the upper one was shown anyway.
            // Also there was a side effect - while saving configuration changes the property autoCalibration/zoomStep/offsetPercent/offsetPercent
            // badly overrode offsetPercent property.
            // That is why we decided to change comparing logic for reading such concise properties.

            var firstNames = first.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            // Only the last "/" segment is compared, e.g. "a/b/offsetPercent" equals
            // "offsetPercent"; a name that is empty or only slashes never matches.
            var secondNames = second.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

            if (firstNames.Length == 0 || secondNames.Length == 0)
                return false;

            // The comparison is ordinal and case-sensitive.
            return firstNames[firstNames.Length - 1].Equals(secondNames[secondNames.Length - 1]);
        }
    }
}
