/*
 * Validates durations entered as hours, minutes and seconds. It builds one TimeSpanValueComponent
 * per table entry and keeps their character positions in step with the format string.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class TimeSpanValidator : ComponentsValidator
{
    private const string FORMAT_STRING = "hhh:mm:ss";

    public override string FormatString
    {
        get => base.FormatString;
        set {
            base.FormatString = value;
            // Each component finds its token again in the new format; the cast expects every
            // component to be a TimeSpanValueComponent.
            Components.Cast<TimeSpanValueComponent>().ForEach(c => c.SetFormatString(FormatString));
        }
    }

    public TimeSpanValidator()
    {
        FormatString = FORMAT_STRING;
        Components = TimeSpanValueComponent.COMPONENTS.Select(c => new TimeSpanValueComponent(c, FormatString)).Cast<ValueComponent>().ToList();
    }
}
