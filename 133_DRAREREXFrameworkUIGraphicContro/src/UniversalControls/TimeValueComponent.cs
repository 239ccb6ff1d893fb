/*
 * Edits one field of a DateTime shown as text, from year down to second, with years limited to
 * 2000 through 2100. Each field locates its token in the format string to set Pos. A write takes
 * the old value's other fields, replaces its own, and builds a new DateTime by reflection.
 */
using System;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class TimeValueComponent : BaseIntComponent
{
    private static readonly Type TYPE = typeof(DateTime);

    public static readonly TimeComponent[] COMPONENTS =
    {
        new TimeComponent(nameof(DateTime.Year), "yyyy", 2000, 2100, TYPE),
        new TimeComponent(nameof(DateTime.Month), "MM", 1, 12, TYPE),
        new TimeComponent(nameof(DateTime.Day), "dd", 1, 31, TYPE),
        new TimeComponent(nameof(DateTime.Hour), "HH", 0, 23, TYPE),
        new TimeComponent(nameof(DateTime.Minute), "mm", 0, 59, TYPE),
        new TimeComponent(nameof(DateTime.Second), "ss", 0, 59, TYPE),
    };
    private readonly TimeComponent _component;

    public TimeValueComponent(TimeComponent component, string formatString)
    {
        _component = component;
        Min = _component.Min;
        Max = _component.Max;
        SetFormatString(formatString);
    }

    public void SetFormatString(string formatString)
    {
        var begin = formatString.IndexOf(_component.Format);
        Pos = begin >= 0 ? new NumberRange(begin, begin + _component.Format.Length - 1) : new NumberRange(-1);
    }

    /// <summary>
    /// Every property in the table is an int, so a direct cast is enough.
    /// </summary>
    protected override int GetSubValue(object value) => (int)_component.Property.GetValue(value, null);

    protected override void SetSubValue(ref object value, int subValue)
    {
        var oldTime = (DateTime)value;
        // Kind is appended last so the rebuilt value keeps Local, Utc or Unspecified; milliseconds
        // are dropped. A day too large for the month is clamped to the month's last day.
        var args = COMPONENTS.Select(c => c == _component ? subValue : c.Property.GetValue(oldTime, null)).Concat(oldTime.Kind).ToArray();
        // Index 2 is the day, after year and month: changing January 31, 2023 to month 2 gives day
        // 28.
        args[2] = Math.Min((int)args[2], DateTime.DaysInMonth((int)args[0], (int)args[1]));

        // The seven arguments match the DateTime constructor taking year, month, day, hour,
        // minute, second and DateTimeKind.
        value = Activator.CreateInstance(TYPE, args);
    }

    /// <summary>
    /// Every token is at least two letters long, so it acts as a custom format: "dd" gives a
    /// zero-padded day.
    /// </summary>
    public override string ValueToString(object value) => ((DateTime)value).ToString(_component.Format);
}
