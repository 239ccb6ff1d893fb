/*
 * Attribute recording a minimum, a maximum and whether they are Integer or Double values, all
 * fixed at construction. The public constructors either name the kind through their parameter
 * types or infer it from the minimum, and all of them end in the protected constructor.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  public class ValueRangeAttribute : Attribute
  {
    private readonly RangeValueType _valueType;
    private readonly Object _minimumValue;
    private readonly Object _maximumValue;

    /// <summary>
    /// Infers the kind from the minimum alone: a boxed Int32 gives Integer, a boxed Double gives
    /// Double, and anything else throws InvalidCastException.
    /// </summary>
    private static RangeValueType convertToRangeValueType(Object o)
    {
      if (typeof(Int32).IsInstanceOfType(o))
      {
        return RangeValueType.Integer;
      }
      if (typeof(Double).IsInstanceOfType(o))
      {
        return RangeValueType.Double;
      }
      throw new InvalidCastException("Equal RangeValueType not found.");

    }

    public ValueRangeAttribute(int minimum, int maximum)
      : this(minimum, maximum, RangeValueType.Integer)
    {
    }

    public ValueRangeAttribute(Object minimum, Object maximum) :
      this(minimum, maximum, convertToRangeValueType(minimum))
    {
    }

    /// <summary>
    /// Overload resolution picks the int overload for (1, 5) but this one for (1, 2.5), so the 1 is
    /// converted and stored as the double 1.0.
    /// </summary>
    public ValueRangeAttribute(double minimum, double maximum):
      this(minimum, maximum, RangeValueType.Double)
    {
    }

    protected ValueRangeAttribute(Object minimum, Object maximum, RangeValueType type)
    {
      _valueType = type;
      _minimumValue = minimum;
      _maximumValue = maximum;
    }

    public RangeValueType ValueType
    {
      get { return _valueType; }
    }

    public Object MinimumValue
    {
      get { return _minimumValue; }
    }

    public Object MaximumValue
    {
      get { return _maximumValue; }
    }


  }
}
