namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// The kind of a from-to range a report asks for: a sum of money (an Int32Range) or a fractional value (a
    /// DoubleRange).
    /// </summary>
    public enum RangeType
    {
        Moneys,
        Double
    }

    /// <summary>
    /// Edits a from-to range property with the editor template named after the range class of its kind.
    /// </summary>
    public class PropertyRangeAttribute : PropertyEditorAttribute
    {
        public PropertyRangeAttribute(RangeType rangeType)
            : base(rangeType == RangeType.Moneys ? "Int32Range" : "DoubleRange")
        {
        }
    }
}
