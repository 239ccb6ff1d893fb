/*
 * Edits one field of a TimeSpan shown as text: hours, minutes or seconds. The static table gives
 * each field's property, format token and range. Pos marks the characters the field owns, and
 * values are read by reflection on the matching TimeSpan property. Writing one field rebuilds the
 * whole TimeSpan from the current values of the other two.
 */
using System;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class TimeSpanValueComponent : BaseIntComponent
{
    private static readonly Type TYPE = typeof(TimeSpan);
    /// <summary>
    /// Hours read TotalHours, not Hours, so a span longer than a day still shows as, say, 30 hours;
    /// TotalHours is a double.
    /// </summary>
    public static readonly TimeComponent[] COMPONENTS =
    {
        new TimeComponent(nameof(TimeSpan.TotalHours), "hhh", 0, 999, TYPE),
        new TimeComponent(nameof(TimeSpan.Minutes), "mm", 0, 59, TYPE),
        new TimeComponent(nameof(TimeSpan.Seconds), "ss", 0, 59, TYPE),
    };

    private readonly TimeComponent _component;

    public TimeSpanValueComponent(TimeComponent component, string formatString)
    {
        _component = component;
        Min = _component.Min;
        Max = _component.Max;
        SetFormatString(formatString);
    }

    public void SetFormatString(string formatString)
    {
        // Pos is inclusive: "mm" at index 4 of "hhh:mm:ss" gives 4 to 5. A token missing from the
        // format gets NumberRange(-1).
        var begin = formatString.IndexOf(_component.Format);
        Pos = begin >= 0 ? new NumberRange(begin, begin + _component.Format.Length - 1) : new NumberRange(-1);
    }

    protected override int GetSubValue(object value) => ConvertObjectToInt(_component.Property.GetValue(value, null));

    /// <summary>
    /// Конвертирует значение в int из-за возможной ошибки, когда у double отображается 5,00 вместо 5.
    /// </summary>
    /// <param name="obj">Значение из Property</param>
    /// <returns>Значение после конвертации</returns>
    private static int ConvertObjectToInt(object obj)
    {
        // The cast truncates, so a TotalHours of 1.5 gives 1.
        if (obj is double d)
            return (int)d;

        return (int)obj;
    }

    protected override void SetSubValue(ref object value, int subValue)
    {
        var oldValue = (TimeSpan)value;
        // The list follows the table order: hours, minutes, seconds.
        var arr = COMPONENTS.Select(c => getComponentValue(c, subValue, oldValue)).ToList();
        var hours = arr[0];
        var minutes = arr[1];
        var seconds = arr[2];
        var days = 0;

        // Hours above 23 are carried into days: 50 hours becomes 2 days and 2 hours, still 50
        // hours in total. Milliseconds are dropped.
        if (hours > 23)
        {
            days = hours / 24;
            hours -= days * 24;
        }

        value = new TimeSpan(days, hours, minutes, seconds);
    }

    private int getComponentValue(TimeComponent component, int subValue, TimeSpan time)
    {
        return ConvertObjectToInt(component == _component ? subValue : component.Property.GetValue(time, null));
    }

    public override string ValueToString(object value)
    {
        var time = (TimeSpan)value;

        // The TimeSpan custom format cannot show total hours, so whole hours are padded to the
        // token length: 5 hours with "hhh" gives "005".
        if (_component.Format.StartsWith("h"))
        {
            var hours = (int)time.TotalHours;
            return hours.ToString($"D{_component.Format.Length}");
        }

        // Tokens such as "mm" or "ss" are passed to TimeSpan.ToString as custom formats.
        return time.ToString(_component.Format);
    }
}
