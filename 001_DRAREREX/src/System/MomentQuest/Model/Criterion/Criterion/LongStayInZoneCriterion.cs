/*
 * Describes a criterion for objects staying in a zone, adding a polygon zone and a duration to the
 * parameters the MqCriterion base takes. Both constructors call FillParameterList last, so the
 * list is built only after the fields hold their values. It puts the base entries first, then the
 * zone, then the duration.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class LongStayInZoneCriterion : MqCriterion
{
    /// <summary>
    /// These strings are the stored entry names, so changing one would stop it matching entries in
    /// data serialized earlier.
    /// </summary>
    private const string ENTRY_ZONE_PARAMETER = "PolygonParameter";
    private const string ENTRY_DURATION_PARAMETER = "DurationParameter";

    [Framework.Utility.Serialize(ENTRY_ZONE_PARAMETER)]
    private readonly PolygonParameter _zone;
    [Framework.Utility.Serialize(ENTRY_DURATION_PARAMETER)]
    private readonly DurationParameter _duration;

    public LongStayInZoneCriterion(VmdaSourceParameter vmdaSourceParameter, PolygonParameter zone, DurationParameter duration, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
        : base(vmdaSourceParameter, minSize, maxSize, color, objectTypeParameter)
    {
        _zone = Guard.ArgumentNotNull(zone, nameof(zone));
        _duration = Guard.ArgumentNotNull(duration, nameof(duration));

        FillParameterList();
    }

    public LongStayInZoneCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        FillParameterList();
    }

    public override bool IsAbandonedObjectAvailable => true;

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_zone);
        ParameterList.Add(_duration);
    }
}
