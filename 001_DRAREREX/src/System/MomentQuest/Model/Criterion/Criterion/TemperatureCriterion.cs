/*
 * Wraps a single temperature span parameter, created enabled and visible, after the shared time
 * filter, and reports serialization version 1.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class TemperatureCriterion : SerializableCriterion
{
    /// <summary>
    /// With version one, any later entry will need both this and the version to be raised.
    /// </summary>
    protected const int CURRENT_VERSION = 1;

    /// <summary>
    /// MinVersion 0 places this entry at or below every version the class can report.
    /// </summary>
    [Framework.Utility.Serialize("Temperature", MinVersion = 0)]
    private readonly TemperatureSpanParameter _temperature;

    protected override int GetSerializationVersion() => CURRENT_VERSION;

    public TemperatureCriterion()
    {
        _temperature = new TemperatureSpanParameter { Enabled = true, IsVisible = true };

        FillParameterList();
    }

    public TemperatureCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // No null fallback is applied after deserialization here, unlike in the vehicle criteria.
        FillParameterList();
    }

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_temperature);
    }
}
