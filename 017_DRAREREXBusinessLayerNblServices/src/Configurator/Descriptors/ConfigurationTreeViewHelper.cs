/*
 * Adapts property definitions from the business-layer configuration model to
 * System.ComponentModel, so that a property grid can show, check and edit them.
 * UnitPropertyDescriptor wraps one such property. Its constructors copy the id, value, type,
 * read-only flag and whichever enum or range constraint is set, then build the attribute array the
 * grid reads (refresh, default value, description with range hint, type converter, display name,
 * category, browsable). Assigning Value checks the range, maps enum names on Unix, converts to
 * PropertyType and raises PropertyChanged only on a real change. UnitTypeConverter is attached for
 * enum-constrained or expandable properties. It reads the IUnitPropertyDescriptor from the
 * converter context to translate between enum item names and values, to map localized booleans,
 * and to expose child properties and dropdown values. RangeDefaultValueAttribute supplies the
 * default from the range constraint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using BlPropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;
using DevicePropertyAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.DevicePropertyAttribute;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

/// <summary>
/// The default is read from the descriptor's RangeConstraint on every access of Value, not captured
/// once. The boxed int 0 given to the base is returned when there is no range or when the default
/// case is neither int nor double.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public sealed class RangeDefaultValueAttribute : DefaultValueAttribute {
    private readonly IUnitPropertyDescriptor _propertyDescriptor;

    public RangeDefaultValueAttribute(IUnitPropertyDescriptor propertyDescriptor) : base(default(int))
        => _propertyDescriptor = propertyDescriptor;

    public override object Value
        => _propertyDescriptor.RangeConstraint is {} range 
            ? range.DefaultCase switch {
              RangeConstraint.DefaultOneofCase.DefaultInt => range.DefaultInt,
              RangeConstraint.DefaultOneofCase.DefaultDouble=> range.DefaultDouble,
              _ => base.Value
            }
          : base.Value;

    /// <summary>
    /// Two instances compare equal when they wrap the same descriptor object, and GetHashCode uses
    /// that same descriptor so equal instances hash alike.
    /// </summary>
    public override bool Equals(object? obj)
        => ReferenceEquals(this, obj) || obj is RangeDefaultValueAttribute a &&
                                                                ReferenceEquals(a._propertyDescriptor,
                                                                    _propertyDescriptor);

    public override int GetHashCode() => _propertyDescriptor.GetHashCode();
}

/// <summary>
/// Not bound to any component: GetValue and SetValue ignore the component argument and work on the
/// value stored in this descriptor.
/// </summary>
public class UnitPropertyDescriptor : PropertyDescriptor, IUnitPropertyDescriptor, INotifyPropertyChanged {
    #region Fields

    /// <summary>
    /// Read-only flag from the business property; IsReadOnly uses it only when no ReadOnlyAttribute
    /// is present.
    /// </summary>
    private readonly bool _isReadOnly;

    private object? _value;

    /// <summary>
    /// When null, PropertyType falls back to the runtime type of _value.
    /// </summary>
    private readonly Type? _propertyType;
    /// <summary>
    /// Set through ExpandableTypeDescriptor, whose setter also adds the converter on the first
    /// non-null assignment.
    /// </summary>
    private IBaseObjectDescriptor? _expandableTypeDescriptor;

    #endregion
    /// <summary>
    /// The chained protected constructor runs first, so AttributeArray already holds the refresh,
    /// default, range-hint and converter attributes plus any passed in. This body then appends what
    /// comes from the property metadata.
    /// </summary>
    public UnitPropertyDescriptor(
        BlPropertyDescriptor property,
        List<Attribute>? attributes = null)
        : this(
            property.Id,
            property.Value,
            property.PropertyType,
            property.Readonly,
            getEnumConstraints(property),
            getRangeConstraint(property),
            attributes?.ToArray()) {
        var attributeList = new List<Attribute>(AttributeArray);

        if (!string.IsNullOrEmpty(property.Name)) {
            attributeList.Add(new DisplayNameAttribute(property.Name));
        }

        if (!string.IsNullOrEmpty(property.Description)) {
            // Picks up the first description already present, which is the range hint added by
            // fillAttributeArray or one passed in, so "Timeout" plus hint H becomes "Timeout H".
            // The new attribute is appended after the existing one.
            string? rangeHint = attributeList.OfType<DescriptionAttribute>().FirstOrDefault()?.Description;

            attributeList.Add(
                new DescriptionAttribute(
                    rangeHint == null ? property.Description : $"{property.Description} {rangeHint}"));
        }

        // Internal properties are hidden because IsBrowsable reads this BrowsableAttribute.
        if (property.Internal) {
            attributeList.Add(new BrowsableAttribute(false));
        }

        if (property.Attributes.Any(a => a.AttributeCase == PropertyAttribute.AttributeOneofCase.DeviceProperty)) {
            attributeList.Add(new DevicePropertyAttribute());
        }

        if (!string.IsNullOrEmpty(property.Category)) {
            attributeList.Add(new CategoryAttribute(property.Category));
        }

        AttributeArray = attributeList.ToArray();
        // With a display text and no constraint, the value is wrapped so that the text and the raw
        // value travel together, and PropertyType is pinned to the wrapper type. Later assignments
        // of other types go through the type conversion in the Value setter.
        if (!string.IsNullOrEmpty(property.DisplayValue)
            && property.ConstraintsCase == BlPropertyDescriptor.ConstraintsOneofCase.None) {
                _value = new DRAREREX.Framework.Utility.DisplayNameValue<object>(property.DisplayValue, property.Value);
                _propertyType = typeof(DRAREREX.Framework.Utility.DisplayNameValue<object>);
            }
    }
    /// <summary>
    /// Constraints must be assigned before fillAttributeArray runs, because that method reads them
    /// to decide on the default, hint and converter attributes.
    /// </summary>
    protected UnitPropertyDescriptor(
      string name,
      object? value = null,
      Type? propertyType = null,
      bool isReadOnly = false,
      EnumerationConstraints? enumerationConstraints = null,
      RangeConstraint? rangeConstraint = null,
      Attribute[]? attributes = null) : base(name, attributes) {
        _propertyType = propertyType;
        EnumConstraint = enumerationConstraints;
        RangeConstraint = rangeConstraint;
        // Doubles pass through a float and decimal round trip. For example, 0.30000001192092896 (a
        // widened float) is stored as 0.3, and 1.23456789 becomes 1.234568.
        _value = value is double ? hackDoublePrecisionLost((double)value!) : value;
        _isReadOnly = isReadOnly;

        fillAttributeArray();
    }

    #region IUnitPropertyDescriptor implementation

    /// <summary>
    /// fillAttributeArray runs in the constructor while this is still null, so the converter for
    /// expandable values is added here instead. That happens only on a transition from null to
    /// non-null, and only if no UnitTypeConverter-derived converter is already declared.
    /// </summary>
    public IBaseObjectDescriptor? ExpandableTypeDescriptor {
        get => _expandableTypeDescriptor;
        set {
            if (_expandableTypeDescriptor == null && value != null) {
                var typeConverterAttribute = GetCustomAttribute<TypeConverterAttribute>();
                if (isUnitTypeConverterAttributeRequired(typeConverterAttribute)) {
                    AttributeArray = AttributeArray.Concat(new TypeConverterAttribute(typeof(UnitTypeConverter))).ToArray();
                }
            }

            _expandableTypeDescriptor = value;
        }
    }

    /// <summary>
    /// Returns null when neither an explicit type nor a value is present.
    /// </summary>
    public override Type PropertyType => _propertyType ?? _value?.GetType()!;

    public RangeConstraint? RangeConstraint { get; }

    public EnumerationConstraints? EnumConstraint { get; }
    #endregion

    public event PropertyChangedEventHandler? PropertyChanged;
    private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

    /// <summary> Property value.</summary>
    public virtual object? Value {
        get => _value;
        set {
            checkValue(value);
            // On Unix a string that equals no enum item value but equals an item name is replaced
            // by that item's value. With items {Name "Low", Value 1}, setting "Low" stores 1.
            if (EnumConstraint != null && PortabilityUtils.IsRunUnderUnix && value is string stringValue) {
                if (EnumConstraint.Items.All(v => !object.Equals(v.Value, value)) && EnumConstraint.Items.Any(v => v.Name == stringValue))
                    value = EnumConstraint.Items.First(v => v.Name == stringValue).Value;
            }
            // Uses the converter of the incoming value's type. If it cannot convert to
            // PropertyType, the value is stored with its own type.
            if (value != null && PropertyType != value.GetType()) {
                TypeConverter typeConverter = TypeDescriptor.GetConverter(value);
                if (typeConverter.CanConvertTo(new TypeDescriptorContext(value), PropertyType!))
                    value = typeConverter.ConvertTo(value, PropertyType!);
            }

            // Equal values raise no event, so repeated assignment of the same value is silent.
            if (!object.Equals(_value, value)) {
                _value = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Passes this descriptor as sender and Name as the changed property name.
    /// </summary>
    private void OnPropertyChanged() {
        CallHelper.Call(PropertyChanged, this, Name);
    }

    private static EnumerationConstraints? getEnumConstraints(BlPropertyDescriptor property) {
        return property.ConstraintsCase == BlPropertyDescriptor.ConstraintsOneofCase.EnumConstraint
          ? property.EnumConstraint
          : null;
    }

    private static RangeConstraint? getRangeConstraint(BlPropertyDescriptor property) {
        return property.ConstraintsCase == BlPropertyDescriptor.ConstraintsOneofCase.RangeConstraint
          ? property.RangeConstraint
          : null;
    }

    public override Type ComponentType => null!;

    /// <summary>
    /// The first ReadOnlyAttribute found overrides the constructor flag; SetDynamicReadOnly adds or
    /// removes it.
    /// </summary>
    public override bool IsReadOnly => GetCustomAttribute<ReadOnlyAttribute>()?.IsReadOnly ?? _isReadOnly;

    /// <summary>
    /// Passing true appends ReadOnly(true). Passing false removes every ReadOnlyAttribute, so
    /// IsReadOnly falls back to the business property's flag instead of forcing the property
    /// writable.
    /// </summary>
    public void SetDynamicReadOnly(bool isReadOnly) {
        Attribute[] arrayWithoutReadOnly = AttributeArray.Where(a => a is not ReadOnlyAttribute).ToArray();
        AttributeArray = isReadOnly ? arrayWithoutReadOnly.Concat(new ReadOnlyAttribute(true)).ToArray() :
            arrayWithoutReadOnly;
    }

    /// <summary>
    /// Visible unless a BrowsableAttribute says otherwise, for example the one added for internal
    /// properties.
    /// </summary>
    public override bool IsBrowsable => GetCustomAttribute<BrowsableAttribute>()?.Browsable ?? true;

    /// <summary>
    /// Together with ShouldSerializeValue returning false, the grid offers no reset and never marks
    /// the value as changed from default.
    /// </summary>
    public override bool CanResetValue(object component) => false;

    public override void SetValue(object component, object? value) => Value = value;

    public override object? GetValue(object component)
        => Value;

    public override void ResetValue(object component) { }

    public override bool ShouldSerializeValue(object component) => false;

    public virtual bool PropertiesSupported => ExpandableTypeDescriptor != null;

    /// <summary>
    /// Child properties come from the expandable descriptor when set, otherwise from the base
    /// implementation.
    /// </summary>
    public override PropertyDescriptorCollection GetChildProperties(object? instance = null, Attribute[]? filter = null) {
        return ExpandableTypeDescriptor?.GetProperties() ??
               base.GetChildProperties(instance, filter);
    }

    /// <summary>
    /// Yields the raw item values of the enum constraint, which UnitTypeConverter.ConvertTo then
    /// shows by name.
    /// </summary>
    public virtual TypeConverter.StandardValuesCollection GetStandardValues()
        => new(EnumConstraint?.Items.Select(item => item.Value).ToArray());

    /// <summary>
    /// Returns the first attribute of type T or a subclass in array order, so the order in which
    /// attributes were added decides which one wins.
    /// </summary>
    private T? GetCustomAttribute<T>() where T : Attribute
        => AttributeArray.FirstOrDefault(typeof(T).IsInstanceOfType) as T;

    private object hackDoublePrecisionLost(double doubleValue)
        => (double)(decimal)(float)doubleValue;

    private void checkValue(object? value) {
        checkRangeConstraint(value);
    }

    /// <summary>
    /// Min and max are tested independently, each with the conversion of its own case, and a case
    /// of None skips that bound. A max of -1 for int or int64 means unbounded. For example, MinInt
    /// 1, MaxInt -1 and value "0" gives 0 &lt; 1, so the exception reports 1 and 2147483647. A null
    /// value converts to zero. A value that Convert cannot handle throws from Convert before any
    /// comparison.
    /// </summary>
    private void checkRangeConstraint(object? value) {
        var range = RangeConstraint;
        if (range == null)
            return;

        bool check = true;
        // These defaults of 0.0 appear only in the error message, when a bound case is None.
        object? minValue = 0.0;
        object? maxValue = 0.0;
        switch (range.MinCase) {
            case RangeConstraint.MinOneofCase.MinInt:
                check = Convert.ToInt32(value) >= range.MinInt;
                minValue = range.MinInt;
                break;

            case RangeConstraint.MinOneofCase.MinInt64:
                check = Convert.ToInt64(value) >= range.MinInt64;
                minValue = range.MinInt64;
                break;

            case RangeConstraint.MinOneofCase.MinUint64:
                check = Convert.ToUInt64(value) >= range.MinUint64;
                minValue = range.MinUint64;
                break;

            case RangeConstraint.MinOneofCase.MinDouble:
                check = Convert.ToDouble(value) >= range.MinDouble;
                minValue = range.MinDouble;
                break;
        }
        switch (range.MaxCase) {
            case RangeConstraint.MaxOneofCase.MaxInt64: {
                long maxMaxInt64 = range.MaxInt64 == -1 ? long.MaxValue : range.MaxInt64;
                check &= Convert.ToInt64(value) <= maxMaxInt64;
                maxValue = maxMaxInt64;
                break;
            }

            case RangeConstraint.MaxOneofCase.MaxUint64:
                check &= Convert.ToUInt64(value) <= range.MaxUint64;
                maxValue = range.MaxUint64;
                break;

            case RangeConstraint.MaxOneofCase.MaxInt: {
                int maxMaxInt = range.MaxInt == -1 ? int.MaxValue : range.MaxInt;
                check &= Convert.ToInt32(value) <= maxMaxInt;
                maxValue = maxMaxInt;
                break;
            }

            case RangeConstraint.MaxOneofCase.MaxDouble:
                check &= Convert.ToDouble(value) <= range.MaxDouble;
                maxValue = range.MaxDouble;
                break;
        }

        if (!check)
            throw new ArgumentException(
              StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(minValue, maxValue));
    }

    /// <summary>
    /// Reads the same bound cases as checkRangeConstraint but reports MaxInt and MaxInt64 as
    /// stored, so -1 is shown as is. Returns empty only when there is no range constraint.
    /// </summary>
    private string tryGetRangeHint() {
        if (RangeConstraint is not {} range)
            return string.Empty;

        object? minValue = 0.0;
        object? maxValue = 0.0;
        switch (range.MinCase) {
            case RangeConstraint.MinOneofCase.MinInt:
                minValue = range.MinInt;
                break;

            case RangeConstraint.MinOneofCase.MinDouble:
                minValue = range.MinDouble;
                break;

            case RangeConstraint.MinOneofCase.MinInt64:
                minValue = range.MinInt64;
                break;

            case RangeConstraint.MinOneofCase.MinUint64:
                minValue = range.MinUint64;
                break;
        }
        switch (range.MaxCase) {
            case RangeConstraint.MaxOneofCase.MaxInt:
                maxValue = range.MaxInt;
                break;

            case RangeConstraint.MaxOneofCase.MaxDouble:
                maxValue = range.MaxDouble;
                break;

            case RangeConstraint.MaxOneofCase.MaxInt64:
                maxValue = range.MaxInt64;
                break;

            case RangeConstraint.MaxOneofCase.MaxUint64:
                maxValue = range.MaxUint64;
                break;
        }

        return StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(minValue, maxValue);
    }

    /// <summary>
    /// Builds the list in a fixed order: refresh-all first, then the optional range default, the
    /// described range hint and the converter, and last the attributes passed to the constructor.
    /// Because GetCustomAttribute takes the first match, entries added here take precedence over
    /// passed ones of the same type.
    /// </summary>
    private void fillAttributeArray() {
        var attributes = new List<Attribute> { new RefreshPropertiesAttribute(RefreshProperties.All) };

        if (RangeConstraint is {DefaultCase: not RangeConstraint.DefaultOneofCase.None})
            attributes.Add(new RangeDefaultValueAttribute(this));
        var rangeHint =tryGetRangeHint();
        if (!string.IsNullOrEmpty(rangeHint))
            addRangeHintToDescription(attributes, rangeHint);

        // At construction only EnumConstraint can trigger this, since _expandableTypeDescriptor is
        // still null; the property setter covers the expandable case later.
        if (EnumConstraint != null || ExpandableTypeDescriptor != null) {
            var typeConverterAttribute = GetCustomAttribute<TypeConverterAttribute>();
            if (isUnitTypeConverterAttributeRequired(typeConverterAttribute)) {
                attributes.Add(new TypeConverterAttribute(typeof(UnitTypeConverter)));
            }
        }
        // backup attributes added from configuration
        attributes.AddRange(AttributeArray);
        AttributeArray = attributes.ToArray();
    }

    /// <summary>
    /// A converter is needed unless the declared converter's type name resolves, through the base
    /// class GetTypeFromName, to UnitTypeConverter or a subclass. A name that does not resolve
    /// counts as needing one.
    /// </summary>
    private bool isUnitTypeConverterAttributeRequired(TypeConverterAttribute? typeConverterAttribute)
        => typeConverterAttribute == null || !isUnitTypeConverterAssignableFrom(typeConverterAttribute.ConverterTypeName);

    private bool isUnitTypeConverterAssignableFrom(string? converterTypeName)
    {
        if (converterTypeName.IsNullOrEmpty())
            return false;

        var converterType = GetTypeFromName(converterTypeName!);
        return converterType != null && typeof(UnitTypeConverter).IsAssignableFrom(converterType);
    }

    /// <summary>
    /// Merges the existing description with the hint: "Port" plus hint H gives "Port H", and no
    /// description gives just H. A failing Description getter is logged and treated as empty. The
    /// Remove call only affects the collection passed in.
    /// </summary>
    private void addRangeHintToDescription(ICollection<Attribute> attributeCollection, string rangeHint) {
        var description = string.Empty;
        var descriptionAttribute = GetCustomAttribute<DescriptionAttribute>();
        if (descriptionAttribute != null) {
            try {
                description = descriptionAttribute.Description;
            } catch (ArgumentNullException ex) {
                Log.Error(ex, "Cannot get property description");
            }
            attributeCollection.Remove(descriptionAttribute);
        }

        if (string.IsNullOrEmpty(description))
            description = rangeHint;
        else
            description += " " + rangeHint;
        descriptionAttribute = new DescriptionAttribute(description);
        attributeCollection.Add(descriptionAttribute);
    }

    /// <summary>
    /// Minimal context that carries only the instance; Container and PropertyDescriptor are always
    /// null and GetService returns null.
    /// </summary>
    private class TypeDescriptorContext(object instance) : ITypeDescriptorContext {
        public IContainer? Container { get; }
        public object? Instance => instance;
        public void OnComponentChanged() { }
        public bool OnComponentChanging() => true;
        public PropertyDescriptor? PropertyDescriptor { get; }
        public object? GetService(Type serviceType) => null;
    }
}

public class UnitTypeConverter : TypeConverter {
    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
      => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    /// <summary>
    /// A null value or null context goes straight to the base. For string targets, enum items are
    /// matched by equal value or by matching text, and with {Name "High", Value 2} the string "2"
    /// yields "High". A group value yields its Schema property's ValueString. Otherwise the value
    /// type's own converter is used. The localized bool branch is reached only for non-string
    /// targets. Exceptions are logged and fall back to the base.
    /// </summary>
    public override object? ConvertTo(
        ITypeDescriptorContext? context,
        CultureInfo? culture,
        object? value,
        Type? destinationType) {
        if (value == null || context == null) {
            return base.ConvertTo(context, culture, value, destinationType);
        }

        try {
            if (destinationType == typeof(string)) {
                if (context.PropertyDescriptor is IUnitPropertyDescriptor ipd) {
                    if (ipd.EnumConstraint != null) {
                        var item =  ipd.EnumConstraint.Items.FirstOrDefault(item => value.Equals(item.Value) || match(item.Value, value.ToString()!));
                        if (item != null && !item.Name.IsNullOrEmpty()) {
                            return item.Name;
                        }
                    }
                    else if (ipd.Value is PropertyDescriptorGroup pdg) {
                        var schemaPd = pdg.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.Schema);
                        return schemaPd?.ValueString;
                    }
                }

                return TypeDescriptor.GetConverter(value).ConvertToString(value);
            }
            if (value is bool b) {
                return b ? StringResources.LocalizableBooleanTypeConverter_True : StringResources.LocalizableBooleanTypeConverter_False;
            }
        }
        catch (Exception ex) {
            Log.Error(ex, "");
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    /// <summary>
    /// With an enum constraint, the name is tried first and then value text through match, and no
    /// match falls to the base. Without one, only the localized true and false strings map to bool.
    /// </summary>
    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value) {
        if (value is string stringValue) {
            if (context?.PropertyDescriptor is IUnitPropertyDescriptor {EnumConstraint: not null} ipd) {
                        var item =  ipd.EnumConstraint.Items.FirstOrDefault(item => item.Name == stringValue);
                        if (item == null) {
                            item =  ipd.EnumConstraint.Items.FirstOrDefault(item => match(item.Value, stringValue));
                        }

                        if (item != null) {
                            return item.Value;
                        }
                } else {
            if (stringValue == StringResources.LocalizableBooleanTypeConverter_True)
                return true;
            if (stringValue == StringResources.LocalizableBooleanTypeConverter_False)
                return false;
                }
        }

        return base.ConvertFrom(context, culture, value);
    }

    /// <summary>
    /// Compares by the runtime type of the item value, parsing the text to that type. For example,
    /// item 5L and "5" match, but "5.0" fails long.TryParse and does not. Other value types never
    /// match.
    /// </summary>
    private bool match(object? value, string valueToCompare) {
        if (value is string s) {
            return s == valueToCompare;
        }
        else if (value is int i) {
            return int.TryParse(valueToCompare, out var i2) ? i2 == i : false;
            }
            else if (value is double d) {
            return double.TryParse(valueToCompare, out var d2) ? MathHelper.DoubleEqual(d2, d) : false;
            }
            else if (value is long l) {
            return long.TryParse(valueToCompare, out var l2) ? l2 == l : false;
            }
            else if (value is ulong l1) {
            return ulong.TryParse(valueToCompare, out var l2) ? l2 == l1: false;
            }
        return false;
        }

    /// <summary>
    /// The context must not be null because it is dereferenced here. Child properties come from the
    /// unit descriptor when the context holds one.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext? context, object? value, Attribute[]? attributes)
        => (context!.PropertyDescriptor is IUnitPropertyDescriptor ipd)
         ? ipd.GetChildProperties(value, attributes)
         : base.GetProperties(context!, value, attributes)!;

    public override bool GetPropertiesSupported(ITypeDescriptorContext? context)
        => (context!.PropertyDescriptor is IUnitPropertyDescriptor ipd && ipd.PropertiesSupported) ||
           base.GetPropertiesSupported(context);

    /// <summary>
    /// An enum constraint turns on standard values, and GetStandardValuesExclusive below makes them
    /// the only allowed choices, giving a fixed dropdown.
    /// </summary>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
        => (context!.PropertyDescriptor is IUnitPropertyDescriptor {EnumConstraint: not null}) ||
           base.GetStandardValuesSupported(context);

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context) =>
        (context!.PropertyDescriptor is IUnitPropertyDescriptor {EnumConstraint: not null}) ||
        base.GetStandardValuesExclusive(context);

    /// <summary>
    /// For a unit descriptor the list comes from its GetStandardValues, even when it has no enum
    /// constraint.
    /// </summary>
    public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
        => (context!.PropertyDescriptor is IUnitPropertyDescriptor ipd)
         ? ipd.GetStandardValues()
         : base.GetStandardValues(context!);
}
