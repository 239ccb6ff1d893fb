/*
 * Exposes one entry of an ISettings object to a PropertyGrid as a PropertyDescriptor. Values are
 * read and written through Settings.PropertiesValue, keyed by the settings property, instead of
 * through the component argument. The constructor merges the setting's own attributes with
 * caller-supplied ones and adds refresh, type-converter, default-value, range-hint and visibility
 * attributes. It then subscribes to the settings' value-change event. Read-only and browsable
 * state can follow other boolean settings, looked up by name in this descriptor's settings and
 * then in its parents. Writes are checked against fixed or setting-driven numeric ranges before
 * they are stored, and Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Класс, описывающий конкретное свойство настроек, представленных в PropertyGrid.
    /// </summary>
    public sealed class SettingsPropertyDescriptor : PropertyDescriptor, INotifyPropertyChanged, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Name of the boolean setting that controls visibility. It is set only when a
        /// VariableBrowsableAttribute is present; otherwise it stays null and no change event
        /// matches it.
        /// </summary>
        private string _visibilityControlPropertyName;
        /// <summary>
        /// Passed unchanged to SettingsTypeDescriptor.Create when this property expands into nested
        /// settings.
        /// </summary>
        private AdditionalAttributesCreator _attributesCreator;
        /// <summary>
        /// Set by Dispose and checked before PropertyChanged is raised, so a disposed descriptor
        /// stops notifying listeners.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Properties
        /// <summary>
        /// Настройки, к которым привязано данное свойство.
        /// </summary>
        public ISettings Settings { get; private set; }

        /// <summary>
        /// Дескриптор свойства, в котором определено данное свойство.
        /// </summary>
        public SettingsPropertyDescriptor ParentPropertyDescriptor { get; private set; }

        /// <summary>
        /// Свойство настроек, к которому привязано данное свойство.
        /// </summary>
        public ISettingsProperty SettingsProperty { get; private set; }

        /// <summary>
        /// Дескриптор настроек, к которому привязано данное свойство настроек.
        /// Используется, если данное свойство - "SettingsTypeDescriptor".
        /// </summary>
        public SettingsTypeDescriptor ExpandableSettingsTypeDescriptor { get; private set; }
        #endregion

        #region Events
        /// <summary>
        /// Raised after the Browsable attribute has been replaced, so listeners can re-read the
        /// attribute set.
        /// </summary>
        public event EventHandler AttributeCollectionChanged;
        #endregion

        #region Event implementation

        /// <summary>
        /// Raised with an empty property name whenever the bound setting changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки, к которым привязано данное свойство.</param>
        /// <param name="settingsProperty">Свойство настроек, к которому привязывается данное свойство.</param>
        public SettingsPropertyDescriptor(ISettings settings, ISettingsProperty settingsProperty)
            : this(settings, null, settingsProperty, new Attribute[] { }, null)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Настройки, к которым привязано данное свойство.</param>
        /// <param name="parentPropertyDescriptor">Дескриптор свойства, в котором определено данное свойство.</param>
        /// <param name="settingsProperty">Свойство настроек, к которому привязывается данное свойство.</param>
        /// <param name="attributes">Дополнительные атрибуты для данного свойства.</param>
        /// <param name="attributesCreator">Класс для создания доп. атрибутов для глубоких свойств</param>
        public SettingsPropertyDescriptor(
            ISettings settings,
            SettingsPropertyDescriptor parentPropertyDescriptor,
            ISettingsProperty settingsProperty,
            ICollection<Attribute> attributes,
            AdditionalAttributesCreator attributesCreator)
            : base(settingsProperty.Name, settingsProperty.Attributes.ToArray())
        {
            Settings = Guard.ArgumentNotNull(settings, "settings");
            SettingsProperty = Guard.ArgumentNotNull(settingsProperty, "settingsProperty");
            ParentPropertyDescriptor = parentPropertyDescriptor;
            _attributesCreator = attributesCreator;

            // The base constructor already filled AttributeArray with the setting's own
            // attributes. Extra attributes are appended after them, so a first-match lookup of a
            // type prefers the setting's own attribute.
            if (attributes != null && attributes.Count > 0)
            {
                var concreteAttributeList = new List<Attribute>(SettingsProperty.Attributes.ToArray());
                concreteAttributeList.AddRange(attributes);

                var concreteAttributeArray = new Attribute[concreteAttributeList.Count];
                concreteAttributeList.CopyTo(concreteAttributeArray, 0);
                AttributeArray = concreteAttributeArray;
            }
            // fillAttributeArray starts from the merged array, so caller attributes are kept.
            // initBrowsableState then replaces the Browsable attribute in the finished array.
            fillAttributeArray();
            initBrowsableState();


            // This subscription drives both visibility updates and PropertyChanged. It keeps this
            // descriptor referenced by the settings until Dispose removes it.
            Settings.PropertyValueChanged += settings_PropertyValueChanged;
        }

        public void Dispose()
        {
            _isDisposed = true;
            Settings.PropertyValueChanged -= settings_PropertyValueChanged;
        }

        #region Overrides

        public override Type ComponentType
        {
            // There is no component type, because values come from Settings; GetValue and SetValue
            // ignore their component argument.
            get { return null;}
        }

        public override Type PropertyType
        {
            get { return SettingsProperty.PropertyType; }
        }

        public override bool IsReadOnly
        {
            get
            {
                // A fixed ReadOnlyAttribute wins. Next, a VariableReadOnlyAttribute makes the
                // state follow a boolean setting, read again on every call. Only when neither is
                // present does the setting's own flag decide. Example: VariableReadOnly("Locked")
                // with Locked = true makes the field read-only. If no level defines "Locked", the
                // result is false.
                var readOnlyAttribute = GetAttributeIfExistInPropertyDescriptor<ReadOnlyAttribute>();
                if (readOnlyAttribute != null)
                {
                    return readOnlyAttribute.IsReadOnly;
                }
                var variableReadOnlyAttribute = GetAttributeIfExistInPropertyDescriptor<VariableReadOnlyAttribute>();
                if(variableReadOnlyAttribute != null)
                {
                    return getPropertyValueRecursively<bool>(this, variableReadOnlyAttribute.PropertyName);
                }
                return SettingsProperty.IsReadOnly;
            }
        }

        public override bool IsBrowsable
        {
            get
            {
                // Evaluated live on every call, separately from the BrowsableAttribute that
                // updateBrowsableAttribute keeps in AttributeArray. A controlling setting found
                // nowhere yields false and hides the property.
                var variableBrowsableAttribute = GetAttributeIfExistInPropertyDescriptor<VariableBrowsableAttribute>();
                if (variableBrowsableAttribute != null)
                {
                    return getPropertyValueRecursively<bool>(this, variableBrowsableAttribute.PropertyName);
                }
                return base.IsBrowsable;
            }
        }

        public override bool CanResetValue(object component)
        {
            // Reset is never offered, which matches the empty ResetValue.
            return false;
        }

        public override void SetValue(object component, object value)
        {
            // The value entry is fetched first. Any validation exception below leaves it
            // unchanged.
            var settingPropertyValue = Settings.PropertiesValue[SettingsProperty];

            if (SettingsProperty.Name == "IPAddress"
                || SettingsProperty.Name == "LANAddress")
            {
                // checkAddress accepts any non-empty text and otherwise throws
                // IpAddressFormatException.
                checkAddress(value.ToString());
            }

            // Both range checks run for every setting; each throws ArgumentException when the
            // value falls outside its range.
            checkValue(value);

            if (SettingsProperty.Name == "AudioFiles")
            {
                // A string from the grid is stored as an array split on ';'. For example,
                // "a.wav;b.wav" becomes two elements and "" becomes one empty element. Values that
                // are not strings fall through and are stored as given.
                var str = value as string;
                if (str != null)
                {
                    settingPropertyValue.Value = str.Split(';');
                    return;
                }
            }

            settingPropertyValue.Value = value;
        }

        public override object GetValue(object component)
        {
            // Reads straight from the shared settings store, so the grid sees changes made
            // anywhere else.
            return Settings.PropertiesValue[SettingsProperty].Value;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Попытаться получить атрибут заданного типа у свойства настроек.
        /// </summary>
        /// <typeparam name="T">Тип атрибута.</typeparam>
        /// <returns>Найденный атрибут или во всяком случае один из них.</returns>
        public T GetAttributeIfExistInSettings<T>() where T : Attribute
        {
            // Searches only the setting's own attributes and ignores those added by the caller or
            // generated by this descriptor.
            return getAttributeIfExist<T>(SettingsProperty.Attributes);
        }

        /// <summary>
        /// Попытаться получить атрибут заданного типа.
        /// </summary>
        /// <typeparam name="T">Тип атрибута.</typeparam>
        /// <returns>Найденный атрибут или во всяком случае один из них.</returns>
        public T GetAttributeIfExistInPropertyDescriptor<T>() where T : Attribute
        {
            // Searches the current attribute set, which includes caller-supplied and generated
            // attributes.
            return getAttributeIfExist<T>(AttributeArray);
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Проверка значения при его установке.
        /// </summary>
        /// <param name="value">Устанавливаемое значение.</param>
        private void checkValue(object value)
        {
            // When both range attributes are present, the value must satisfy both.
            checkValueRangeAttribute(value);
            checkVariableValueRangeAttribute(value);
        }

        /// <summary>
        /// Проверить корректность IP-адреса.
        /// </summary>
        /// <param name="value">IP-адрес.</param>
        private static void checkAddress(string value)
        {
            if (IsValidAddress(value)) return;
            throw new IpAddressFormatException(StringResources.ConverterWrapper_InvalidValueToConvert + Environment.NewLine + StringResources.ConverterWrapper_IncorrectFormat);
        }

        private static Regex _urlPattern = new Regex(@"^((([A-Za-z]{3,9}:(?:\/\/)?)?(?:[\-;:&=\+\$,\w]+@)?[A-Za-z0-9\.\-]+|(?:www\.|[\-;:&=\+\$,\w]+@)[A-Za-z0-9\.\-]+)((?:\/[\+~%\/\.\w\-_]*)?\??(?:[\-\+=&;%@\.\w_\^]*)#?(?:[\.\!\/\\\w]*))?)$", RegexOptions.CultureInvariant | RegexOptions.Compiled);

        public static bool IsValidAddress(string url)
        {
            // Returns true for any string that is neither null nor empty: "x" passes, "" and null
            // fail.
            return !string.IsNullOrEmpty(url);
        }

	    /// <summary>
	    /// Проверка значения при его установке по атрибуту ValueRange.
	    /// </summary>
	    /// <param name="value">Устанавливаемое значение.</param>
	    private void checkValueRangeAttribute(object value)
	    {
            // The bounds come from the attribute itself. Converting the value to int or double
            // happens inside the try block.
            var valueRange = GetAttributeIfExistInSettings<ValueRangeAttribute>();
            if (valueRange == null) return;

            var isInRange = true;
            // Any exception in this block counts as out of range and is reported as an
            // ArgumentException. Examples are a FormatException when "abc" is converted, or an
            // InvalidCastException when a bound is not boxed as the converted type.
            try
            {
                switch (valueRange.ValueType)
                {
                    case RangeValueType.Integer:
                        // Example: with bounds 1 and 10, the value "12" converts to 12 and fails
                        // the upper check, so the setter throws.
                        isInRange = commonCompareValues(valueRange.MinimumValue, valueRange.MaximumValue, Convert.ToInt32(value));
                        break;
                    case RangeValueType.Double:
                        isInRange = commonCompareValues(valueRange.MinimumValue, valueRange.MaximumValue, Convert.ToDouble(value));
                        break;
                    default:
                        Guard.ThrowValueNotSupported(valueRange.ValueType, "RangeValueType has unknown value");
                        break;
                }
            }
            catch (Exception)
            {
                isInRange = false;
            }
            if (!isInRange) throw new ArgumentException(StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(valueRange.MinimumValue, valueRange.MaximumValue));
	    }

        /// <summary>
        /// Проверка значения при его установке по атрибуту VariableValueRange.
        /// </summary>
        /// <param name="value">Устанавливаемое значение.</param>
        private void checkVariableValueRangeAttribute(object value)
        {
            var valueRange = GetAttributeIfExistInSettings<VariableValueRangeAttribute>();
            if (valueRange == null) return;

            var isInRange = true;
            ISettingsProperty settingsPropertyMin;
            // The bounds are the current values of two sibling settings, looked up by name in the
            // same settings descriptor. If either name is missing, the check is skipped.
            SettingsProperty.SettingsDescriptor.Properties.TryGetValue(valueRange.PropertyNameOfMinimumValue, out settingsPropertyMin);
            ISettingsProperty settingsPropertyMax;
            SettingsProperty.SettingsDescriptor.Properties.TryGetValue(valueRange.PropertyNameOfMaximumValue, out settingsPropertyMax);
            if (null == settingsPropertyMin || null == settingsPropertyMax) return;

            var minValue = Settings.PropertiesValue[settingsPropertyMin];
            var maxValue = Settings.PropertiesValue[settingsPropertyMax];
            // There is no try block here, unlike the fixed range check. A conversion or cast
            // failure therefore propagates as its own exception type.
            switch (valueRange.ValueType)
            {
                case RangeValueType.Integer:
                    isInRange = commonCompareValues(minValue.Value, maxValue.Value, Convert.ToInt32(value));
                    break;
                case RangeValueType.Double:
                    isInRange = commonCompareValues(minValue.Value, maxValue.Value, Convert.ToDouble(value));
                    break;
                default:
                    Guard.ThrowValueNotSupported(valueRange.ValueType, "RangeValueType has unknown value");
                    break;
            }

            // The message shows the sibling values current at the moment of the write.
            if (!isInRange) throw new ArgumentException(StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(minValue.Value, maxValue.Value));
        }

        /// <summary>
        /// Заполнить массив атрибутов требуемыми атрибутами, в зависимости от типа настройки.
        /// </summary>
        private void fillAttributeArray()
        {
            // Each step below adds to or removes from this list, and AttributeArray is replaced
            // once at the end.
            var attributeList = new List<Attribute>(AttributeArray);

            // RefreshProperties.All makes the grid re-query every property after this one changes.
            // This lets settings that drive other settings' visibility or read-only state take
            // effect.
            attributeList.Add(new RefreshPropertiesAttribute(RefreshProperties.All));

            var expandablePropertiesAttribute = GetAttributeIfExistInSettings<VariableExpandedPropertiesAttribute>();

            if (expandablePropertiesAttribute != null)
            {
                // This call may leave ExpandableSettingsTypeDescriptor null; SettingsTypeConverter
                // is still attached below.
                setExpandableSettingsTypeDescriptor(expandablePropertiesAttribute);
            }

            if (expandablePropertiesAttribute != null ||
                GetAttributeIfExistInSettings<VariableValueEnumAttribute>() != null)
            {
                attributeList.Add(new TypeConverterAttribute(typeof(SettingsTypeConverter)));
            }

            var variableDefaultValueAttribute = GetAttributeIfExistInSettings<VariableDefaultValueAttribute>();
            if (variableDefaultValueAttribute != null)
            {
                // The fixed DefaultValueAttribute is dropped, so the default comes only from the
                // setting named by VariableDefaultValueAttribute.
                attributeList.Add(new AdoptVariableDefaultValueAttribute(Settings, variableDefaultValueAttribute.PropertyName));

                var defaultValueAttribute = GetAttributeIfExistInSettings<DefaultValueAttribute>();
                if (defaultValueAttribute != null)
                {
                    attributeList.Remove(defaultValueAttribute);
                }
            }

            var settingsPropertyValue = Settings.PropertiesValue[SettingsProperty];
            // Only values whose runtime type derives directly from Enum get the localizing
            // converter. A setting whose value is null at construction gets none.
            if (settingsPropertyValue != null && settingsPropertyValue.Value != null && settingsPropertyValue.Value.GetType().BaseType == typeof(Enum))
            {
                attributeList.Add(new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter)));
            }

            // The hint is computed once, here. For a setting-driven range it therefore shows the
            // bounds that were current at construction.
            var hintString = tryGetRangeHint();
            if (!string.IsNullOrEmpty(hintString))
            {
                addRangeHintToDescription(attributeList, hintString);
            }


            // This check runs after the hint step. When a hint was added, the list holds a new
            // DescriptionAttribute with the hint appended. The removal below can then only match
            // when no hint changed the text.
            var descriptionAttribute = GetAttributeIfExistInSettings<DescriptionAttribute>();
            var displayNameAttribute = GetAttributeIfExistInSettings<DisplayNameAttribute>();
            if (descriptionAttribute != null && displayNameAttribute != null)
            {
                // Reading Description may throw ArgumentNullException. That failure is registered
                // and the attribute is kept.
                try
                {
                    var description = descriptionAttribute.Description;
                    if (displayNameAttribute.DisplayName == description)
                    {
                        attributeList.Remove(descriptionAttribute);
                    }
                }
                catch (ArgumentNullException ex)
                {
                    Guard.RegisterException(ex, "Cannot get property description");
                }
            }

            AttributeArray = attributeList.ToArray();
        }

        /// <summary>
        /// Попытаться нагенерировать строку, описывающую диапозон значений настройки.
        /// </summary>
        /// <returns>Строка с информацией о диапозоне значений настройки.</returns>
        private string tryGetRangeHint()
        {
            // A fixed ValueRange takes precedence; the setting-driven range is used only when
            // there is none. An empty result means no hint.
            var rangeHintString = string.Empty;
            var valueRangeAttribute = GetAttributeIfExistInSettings<ValueRangeAttribute>();
            if (valueRangeAttribute != null)
            {
                rangeHintString = StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(valueRangeAttribute.MinimumValue, valueRangeAttribute.MaximumValue);
            }
            else
            {
                var variableValueRangeAttribute = GetAttributeIfExistInSettings<VariableValueRangeAttribute>();
                if (variableValueRangeAttribute != null)
                {
                    ISettingsProperty settingsPropertyMin;
                    SettingsProperty.SettingsDescriptor.Properties.TryGetValue(variableValueRangeAttribute.PropertyNameOfMinimumValue, out settingsPropertyMin);
                    ISettingsProperty settingsPropertyMax;
                    SettingsProperty.SettingsDescriptor.Properties.TryGetValue(variableValueRangeAttribute.PropertyNameOfMaximumValue, out settingsPropertyMax);
                    // When either bound setting is missing, no hint is produced, just as
                    // checkVariableValueRangeAttribute skips its check in that case.
                    if (null != settingsPropertyMin && null != settingsPropertyMax)
                    {
                        var minValue = Settings.PropertiesValue[settingsPropertyMin];
                        var maxValue = Settings.PropertiesValue[settingsPropertyMax];
                        rangeHintString = StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(minValue.Value, maxValue.Value);
                    }
                }
            }

            return rangeHintString;
        }

        /// <summary>
        /// Replaces the setting's description with one ending in the hint: "Port" plus a hint gives
        /// "Port &lt;hint&gt;". Without readable description text, the hint alone becomes the
        /// description.
        /// </summary>
        private void addRangeHintToDescription(ICollection<Attribute> attributeCollection, string rangeHint)
        {
            var description = string.Empty;
            var descriptionAttribute = GetAttributeIfExistInSettings<DescriptionAttribute>();
            if (descriptionAttribute != null)
            {
                try
                {
                    description = descriptionAttribute.Description;
                }
                catch (ArgumentNullException ex)
                {
                    Guard.RegisterException(ex, "Cannot get property description");
                }
                // The original attribute is removed even if reading its text failed, so it is
                // replaced rather than duplicated.
                attributeCollection.Remove(descriptionAttribute);
            }

            if (string.IsNullOrEmpty(description))
            {
                description = rangeHint;
            }
            else
            {
                description = description + " " + rangeHint;
            }

            descriptionAttribute = new DescriptionAttribute(description);
            attributeCollection.Add(descriptionAttribute);
        }


        /// <summary>
        /// Метод, сравнивающий между собой значения любого типа, реализующего интерфейс IComparable
        /// </summary>
        /// <typeparam name="T">Любой реализующий интерфейс IComparable тип</typeparam>
        /// <param name="minValue">Минимальное значение</param>
        /// <param name="maxValue">Максимальное значение</param>
        /// <param name="value">Значение, которое сравнивается с минимумом и максимумом</param>
        /// <returns>true, если value удовлетворяет диапозону значений</returns>
        private static bool commonCompareValues<T>(object minValue, object maxValue, T value) where T : IComparable<T>
        {
            // The bounds are unboxed to T, so each must be boxed as exactly T; an int bound with a
            // double value throws InvalidCastException. Both ends are inclusive: bounds 0 and 100
            // accept 0 and 100 and reject 101.
            var minValueDouble = (T)minValue;
            var maxValueDouble = (T)maxValue;
            return minValueDouble.CompareTo(value) <= 0 && maxValueDouble.CompareTo(value) >= 0;
        }

        private void setExpandableSettingsTypeDescriptor(VariableExpandedPropertiesAttribute variableExpandedPropertiesAttribute)
        {
            // A missing setting or value entry leaves ExpandableSettingsTypeDescriptor null.
            ISettingsProperty innerSettingsProperty;
            ISettingsPropertyValue innerSettingsPropertyValue;
            if (!SettingsProperty.SettingsDescriptor.Properties.TryGetValue(variableExpandedPropertiesAttribute.PropertyName, out innerSettingsProperty) ||
                !Settings.PropertiesValue.TryGetValue(innerSettingsProperty, out innerSettingsPropertyValue))
            {
                return;
            }

            ISettings valueSettings = null;
            try
            {
                // Reading the value may throw. The failure is logged and handled like a value that
                // is not ISettings.
                valueSettings = innerSettingsPropertyValue.Value as ISettings;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot get a value of property {0}", variableExpandedPropertiesAttribute.PropertyName);
            }

            // Only values that are themselves ISettings can be expanded into nested properties.
            if (null == valueSettings) return;

            var currentReadOnlyAttribute = GetAttributeIfExistInSettings<ReadOnlyAttribute>();

            var currentVariableReadOnlyAttribute = GetAttributeIfExistInSettings<VariableExpandedReadOnlyAttribute>();

            // When both attributes are present and execution continues, the fixed
            // ReadOnlyAttribute wins below.
            Guard.LogAndAssert(currentReadOnlyAttribute == null || currentVariableReadOnlyAttribute == null,
                "ReadOnlyAttributes and VariableReadonlyAttributes can't be used together.");

            Attribute readOnlyAttribute = currentReadOnlyAttribute;

            if (readOnlyAttribute == null && currentVariableReadOnlyAttribute != null)
            {
                // The expanded-read-only attribute becomes a VariableReadOnlyAttribute. IsReadOnly
                // evaluates that kind through getPropertyValueRecursively, whose parent climb can
                // reach ancestor settings.
                readOnlyAttribute = new VariableReadOnlyAttribute(currentVariableReadOnlyAttribute.PropertyName);
            }

            ExpandableSettingsTypeDescriptor = SettingsTypeDescriptor.Create(valueSettings, this, readOnlyAttribute, _attributesCreator);
        }

        /// <summary>
        /// Returns the first attribute that is T or derives from T, so collection order decides
        /// between several. Returns null if there is none.
        /// </summary>
        private static T getAttributeIfExist<T>(IEnumerable<Attribute> attributes) where T : Attribute
        {
            foreach (var item in attributes)
            {
                if (item is T)
                {
                    return item as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches this descriptor's settings first, then each parent in turn, and stops at the
        /// first settings descriptor that defines the name. If the name is found but has no value
        /// entry, default(T) is returned without asking the parents. Example: a nested descriptor
        /// asking for "Enabled", which only its parent defines, gets the parent's value. If no
        /// level defines it, a bool result is false.
        /// </summary>
        private static T getPropertyValueRecursively<T>(SettingsPropertyDescriptor propertyDescriptor, string propertyName) where T : struct
        {
            ISettingsProperty settingsProperty;
            if (!propertyDescriptor.Settings.SettingsDescriptor.Properties.TryGetValue(propertyName, out settingsProperty))
            {
                if (propertyDescriptor.ParentPropertyDescriptor != null)
                {
                    return getPropertyValueRecursively<T>(propertyDescriptor.ParentPropertyDescriptor, propertyName);
                }
                return default(T);
            }

            ISettingsPropertyValue settingsPropertyValue;

            if (!propertyDescriptor.Settings.PropertiesValue.TryGetValue(settingsProperty, out settingsPropertyValue))
            {
                return default(T);
            }
            // Unboxing requires the stored value to be exactly a boxed T; null or any other type
            // throws.
            return (T)settingsPropertyValue.Value;
        }

        /// <summary>
        /// Receives changes to any setting in this descriptor's Settings. A change to the
        /// controlling setting refreshes visibility, and a change to this setting raises
        /// PropertyChanged.
        /// </summary>
        private void settings_PropertyValueChanged(object sender, SettingPropertyChangedEventArg e)
        {
            //если данное свойство не прятали, данное событие не породит ошибки, т.к. _visibilityControlPropertyName -null
            if (!string.IsNullOrEmpty(_visibilityControlPropertyName) && e.PropertyName == _visibilityControlPropertyName)
            {
                var variableBrowsableAttribute = GetAttributeIfExistInPropertyDescriptor<VariableBrowsableAttribute>();
                if(variableBrowsableAttribute != null)
                {
                    updateBrowsableAttribute(variableBrowsableAttribute);
                }
            }
            if (!_isDisposed && e.PropertyName == SettingsProperty.Name)
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    // An empty property name signals that every property of this object may have
                    // changed.
                    handler(this, new PropertyChangedEventArgs(string.Empty));
                }
            }
        }

        private void initBrowsableState()
        {
            // Sets the initial Browsable state. It also records the controlling name, so later
            // changes to that setting trigger updateBrowsableAttribute.
            var variableBrowsableAttribute = GetAttributeIfExistInPropertyDescriptor<VariableBrowsableAttribute>();
            if (variableBrowsableAttribute != null)
            {
                updateBrowsableAttribute(variableBrowsableAttribute);
                _visibilityControlPropertyName = variableBrowsableAttribute.PropertyName; 
            }
        }

        private void updateBrowsableAttribute(VariableBrowsableAttribute variableBrowsableAttribute)
        { 
            // Any existing BrowsableAttribute is removed, including one from the setting or the
            // caller, so only the computed one remains.
            var newBrowsableState = getPropertyValueRecursively<bool>(this, variableBrowsableAttribute.PropertyName);
            //копирую атрибуты
            var concreteAttributeList = new List<Attribute>(AttributeArray.Where(attr => !(attr is BrowsableAttribute)))
            {
                // добавляем или заменяем атрибут Browsable
                new BrowsableAttribute(newBrowsableState)
            };
            
            AttributeArray = concreteAttributeList.ToArray();
            // Listeners are notified only after AttributeArray has been replaced, so they see the
            // new set.
            CallHelper.Call(AttributeCollectionChanged, this);
        }
        
        #endregion

      
    }
}
