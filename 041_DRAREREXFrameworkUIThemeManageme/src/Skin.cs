using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>
    /// Stores the set of the PropertyInfos related to a control of the specified type.
    /// </summary>
    [Serializable]
    public sealed class Skin : ISerializable
    {
        public event EventHandler Changed;
        public event DataEventHandler<object> Applied;
        #region private members

        private readonly Type _controlType;
        private readonly string _skinId = string.Empty;

        private List<PropertyEntry> _properties = new List<PropertyEntry>();

        private bool Error
        {
            get
            {
                var result = false;
                foreach (var propEntry in _properties)
                {
                    result = result || propEntry.Error;
                }
                result = result || _error;
                return result;
            }
        }
        private bool _error;
        private int _suppressChangeEventCounter;

        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<Skin>();

        #endregion

        #region constructor

        #region group const

        private const string ENTRY_CONTROL_TYPE = "control_type";
        private const string ENTRY_SKIN_ID = "skin_id";
        private const string ENTRY_PROPERTIES = "properties";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Skin"/> class.
        /// </summary>
        /// <param name="type">A type of contol this Skin is created.</param>
        public Skin(Type type)
            : this(type, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Skin"/> class.
        /// </summary>
        /// <param name="type">A type of contol this Skin is created.</param>
        /// <param name="skinId">A Tag value uses to acqiure the specific skin</param>
        public Skin(Type type, string skinId)
        {
            _controlType = Guard.ArgumentNotNull(type, nameof(type));
            _skinId = skinId ?? string.Empty;
        }
        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="info">The serialization info object.</param>
        /// <param name="context">The serialization context.</param>
        private Skin(SerializationInfo info, StreamingContext context)
        {
            try
            {
                var enumerator = info.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    switch (enumerator.Current.Name)
                    {
                        case ENTRY_CONTROL_TYPE:
                            _controlType = (Type)enumerator.Current.Value;
                            break;
                        case ENTRY_SKIN_ID:
                            _skinId = (string)enumerator.Current.Value;
                            break;
                        case ENTRY_PROPERTIES:
                            _properties = new List<PropertyEntry>((PropertyEntry[])enumerator.Current.Value);
                            break;
                        default:
                            Log.Error($"Unsupported serialization entry - '{enumerator.Current.Name}'.");
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error during skin deserializing!");
                _error = true;
            }
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Serializes the skin object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_CONTROL_TYPE, _controlType, _controlType.GetType());
            info.AddValue(ENTRY_SKIN_ID, _skinId, _skinId.GetType());

            var properties = new PropertyEntry[_properties.Count];
            _properties.CopyTo(properties);
            info.AddValue(ENTRY_PROPERTIES, properties, properties.GetType());

        }

        #endregion

        #region public members

        /// <summary>
        /// Gets the type of the control this skin works with.
        /// </summary>
        public Type ControlType => _controlType;

        /// <summary>
        /// Gets the Tag string value acquired by this skin.
        /// </summary>
        public string SkinId => _skinId;

        /// <summary>
        /// Gets the read-only IList.
        /// </summary>
        public IList<PropertyEntry> Properties => _properties.AsReadOnly();



        /// <summary>
        /// Adds a new PropertyEntry to the _properties list. If the entry is already in the list - returns immediately.
        /// </summary>
        /// <param name="propertyInfo">A PropertyInfo the new PropertyEntry should be created from.</param>
        /// <remarks>The property value hasn't been set. The target is null too.</remarks>
        public void Add(PropertyInfo propertyInfo)
        {
            Add(propertyInfo, null);
        }
        /// <summary>
        /// Adds a new PropertyEntry to the _properties list. If the entry is already in the list - returns immediately.
        /// </summary>
        /// <param name="propertyName">A name of the PropertyInfo the new PropertyEntry should be created from.</param>
        /// <param name="value"></param>
        /// <remarks>The target is null.</remarks>
        public void Add(string propertyName, object value)
        {
            var propertyInfo = ControlType.GetProperty(propertyName);
            Add(propertyInfo, value);
        }
        /// <summary>
        /// Adds a new PropertyEntry to the _properties list. If the entry is already in the list - returns immediately.
        /// </summary>
        /// <param name="propertyInfo">A PropertyInfo the new PropertyEntry should be created from.</param>
        /// <param name="value"></param>
        /// <remarks>The target is null.</remarks>
        public void Add(PropertyInfo propertyInfo, object value)
        {
            Guard.ArgumentNotNull(propertyInfo, nameof(propertyInfo));

            var searchCriteria = new PropertySearchCriteria(propertyInfo);
            var entry = _properties.Find(searchCriteria.Match); // Find or nothing
            if (entry == null) // This PropertyInfo is not in the property list
            {
                add(propertyInfo, value);
            }
        }
        /// <summary>
        /// Removes the PropertyEntry object referring the specified PropertyInfo from the contained list.
        /// </summary>
        /// <param name="propertyInfo">The PropertyInfo to find the corresponding PropertyEntry in the contained list.</param>
        public void Remove(PropertyInfo propertyInfo)
        {
            Guard.ArgumentNotNull(propertyInfo, nameof(propertyInfo));

            var searchCriteria = new PropertySearchCriteria(propertyInfo);
            if (_properties.RemoveAll(searchCriteria.Match) > 0)
                onChanged();
        }
        /// <summary>
        /// Clears the skin.
        /// </summary>
        public void Clear()
        {
            if (_properties.Count > 0)
            {
                _properties.Clear();
                _error = false;
                onChanged();
            }
        }
        /// <summary>
        /// Creates the skin you can save in a theme. Clears the skin first.
        /// </summary>
        public void Populate()
        {
            populate(null);
        }
        /// <summary>
        /// Creates the skin you can save in a theme, reads the property values from an existing object. Clears the skin first.
        /// </summary>
        /// <param name="control">A target object to read the property values from.</param>
        public void Populate(object control)
        {
            populate(control);
        }
        /// <summary>
        /// Reads the values to PropertyEntry objects from the given control object.
        /// </summary>
        /// <param name="control">A target object to read the property values from.</param>
        public void Read(object control)
        {
            if (_properties.Count > 0)
            {
                foreach (var entry in _properties)
                {
                    entry.ReadValue(control);
                }
                onChanged();
            }
        }
        /// <summary>
        /// Applies the skin to the given control object.
        /// </summary>
        /// <param name="control">A target object to set the properties to.</param>
        public void Apply(object control)
        {
            if (Error)
            {
                Log.Warn($"Skin cannot be applied because it is in error state. Skin - '{this}'");
                return;
            }

            foreach (var entry in _properties)
            {
                entry.WriteValue(control);
            }

            onApplied(control);
        }
        public void BeginUpdate()
        {
            _suppressChangeEventCounter++;
        }
        public void EndUpdate()
        {
            if (_suppressChangeEventCounter == 0)
                return;
            _suppressChangeEventCounter--;
            if (_suppressChangeEventCounter == 0)
                onChanged();
        }
        public override string ToString()
        {
            return $"Skin: control type - {ControlType}, skinId - {SkinId}, error - {Error}";
        }

        #endregion

        #region private members

        private void @add(PropertyInfo propertyInfo, object value)
        {
            var propEntry = new PropertyEntry(propertyInfo)
            {
                Value = value
            };
            _properties.Add(propEntry);
        }
        private void populate(object control)
        {
            _properties.Clear();

            BindingFlags bindingAttrs = BindingFlags.Instance | BindingFlags.Public;
            var propertyInfos = _controlType.GetProperties(bindingAttrs);
            foreach (var propertyInfo in propertyInfos)
            {
                if (propertyInfo.CanRead && propertyInfo.CanWrite // You should be able to set and retreive the property values
                    && propertyInfo.PropertyType.IsSerializable // the value should be serializable
                    && IsPropertyThemeable(propertyInfo)) // should be themeable
                {
                    _properties.Add(new PropertyEntry(propertyInfo, control));
                }
            }
            onChanged();
        }
        private void onChanged()
        {
            if (_suppressChangeEventCounter > 0)
                return;
            CallHelper.Call(Changed, this);
        }
        private void onApplied(object control)
        {
            CallHelper.Call(Applied, this, control);
        }
        #endregion

        #region static

        /// <summary>
        /// Gets all public instance properties of the specified type, keyed by property name.
        /// All names are CASESENSITIVE!
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IDictionary<string, PropertyInfo> GetPropertyInfoList(Type type)
        {
            BindingFlags bindingAttrs = BindingFlags.Instance | BindingFlags.Public;
            var coll = new Dictionary<string, PropertyInfo>();
            var propertyInfos = type.GetProperties(bindingAttrs);
            foreach (var propertyInfo in propertyInfos)
            {
                coll[propertyInfo.Name] = propertyInfo;
            }
            return coll;
        }

        private static bool IsPropertyThemeable(PropertyInfo propertyInfo)
        {
            bool result = ThemeableAttribute.Default.Themeable;
            var attrs = propertyInfo.GetCustomAttributes(typeof(ThemeableAttribute), true);
            if (attrs.Length > 0)
                result = ((ThemeableAttribute)attrs[0]).Themeable;
            result = result && propertyInfo.PropertyType.IsSerializable;

            return result;
        }

        #endregion
    }
}
