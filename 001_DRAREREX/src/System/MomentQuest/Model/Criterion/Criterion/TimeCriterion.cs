/*
 * Wraps one caller-supplied duration parameter after the shared time filter. There is no
 * GetSerializationVersion override, so the class reports the base version VERSION_TIME_FILTER.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class TimeCriterion : SerializableCriterion
{
    private const string ENTRY_DURATION_PARAMETER = "DurationParameter";

    [Framework.Utility.Serialize(ENTRY_DURATION_PARAMETER)]
    private readonly DurationParameter _duration;

    public TimeCriterion(DurationParameter duration)
    {
        // The caller must supply a duration; the value Guard.ArgumentNotNull returns is what gets
        // stored.
        _duration = Guard.ArgumentNotNull(duration, nameof(duration));

        FillParameterList();
    }

    public TimeCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        FillParameterList();
    }

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_duration);
    }
}
