using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  /// <summary>
  /// Базовый аттрибут - указывает, что текущее свойство какого-либо служебного объекта является настройкой
  /// </summary>
  public abstract class VariableAttribute : Attribute
  {
    private readonly String _propertyName;

    /// <summary>
    /// Holds the name of another property of the same service object; the name is not checked
    /// against that object here.
    /// </summary>
    public VariableAttribute(String propertyName)
    {
      _propertyName = propertyName;
    }

    public String PropertyName
    {
      get { return _propertyName; }
    }
  }

  /// <summary>
  /// Свойство ($propertyName) служебного объекта указывает отображается настройка или нет
  /// Свойство должно иметь тип Boolean. Поведение при ином типе неопределено
  /// </summary>
  public class VariableBrowsableAttribute : VariableAttribute
  {
    public VariableBrowsableAttribute(String propertyName)
      : base(propertyName)
    {
    }
  }

  /// <summary>
  /// Свойство ($propertyName) служебного объекта,
  /// указывает, что свойство помеченное данным аттрибутом является значением по умолчанию
  /// </summary>
  public class VariableDefaultValueAttribute : VariableAttribute
  {
    public VariableDefaultValueAttribute(String propertyName)
      : base(propertyName)
    {
    }
  }

  /// <summary>
  /// Names a property of the service object that this setting is tied to; the attribute stores only
  /// the name.
  /// </summary>
  public class VariableExpandedPropertiesAttribute : VariableAttribute
  {
    public VariableExpandedPropertiesAttribute(String propertyName)
      : base(propertyName)
    {
    }
  }

  public class VariableExpandedReadOnlyAttribute : VariableAttribute
  {
    public VariableExpandedReadOnlyAttribute(String propertyName)
      : base(propertyName)
    {
    }
  }

  /// <summary>
  /// Marker with no state; unlike the other Variable attributes it names no property.
  /// </summary>
  public class VariableOnlyUserChanged : Attribute
  {
    public VariableOnlyUserChanged()
    {
    }
  }

  /// <summary>
  /// Свойство ($propertyName) служебного объекта,
  /// указывает, что свойство является настройкой только для чтения 
  /// </summary>
  public class VariableReadOnlyAttribute : VariableAttribute
  {
    public VariableReadOnlyAttribute(String propertyName)
      : base(propertyName)
    {
    }
  }

  /// <summary>
  /// Свойство ($propertyName) служебного объекта,
  /// указывает, что для данной настройки должны быть определены значения (только указанные значения доступны для выбора)
  /// </summary>
  public class VariableValueEnumAttribute : VariableAttribute
  {
    public VariableValueEnumAttribute(String propertyName)
      : base(propertyName)
    {
    }
  }


  /// <summary>
  /// Свойства PropertyNameOfMinimumValue и PropertyNameOfMaximumValue указывают, что в текущем классе определены свойства,
  /// отвечающие за ограничения на значения настроек
  /// </summary>
  public class VariableValueRangeAttribute : Attribute
  {
    private readonly RangeValueType _valueType;
    private readonly String _propertyNameOfMinimumValue;
    private readonly String _propertyNameOfMaximumValue;

    /// <summary>
    /// Only typeof(Int32) or typeof(Double) is accepted; any other type, including null, throws
    /// NotImplementedException.
    /// </summary>
    public VariableValueRangeAttribute(String propertyNameOfMinimumValue, String propertyNameOfMaximumValue, Type valueType)
    {
      _propertyNameOfMinimumValue = propertyNameOfMinimumValue;
      _propertyNameOfMaximumValue = propertyNameOfMaximumValue;
      if (typeof(Int32) == valueType)
      {
        _valueType = RangeValueType.Integer;
      }
      else if (typeof(Double) == valueType)
      {
        _valueType = RangeValueType.Double;
      }
      else
      {
        throw new NotImplementedException();
      }
    }

    public RangeValueType ValueType
    {
      get { return _valueType; }
    }

    public String PropertyNameOfMinimumValue
    {
      get { return _propertyNameOfMinimumValue; }
    }

    public String PropertyNameOfMaximumValue
    {
      get { return _propertyNameOfMaximumValue; }
    }
  }
}
