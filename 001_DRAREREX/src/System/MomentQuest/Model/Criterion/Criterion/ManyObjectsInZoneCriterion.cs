/*
 * Describes a criterion on the number of objects in a zone, adding a polygon zone and a maximum
 * object count to the parameters the MqCriterion base takes.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class ManyObjectsInZoneCriterion : MqCriterion
{
    /// <summary>
    /// These strings are the stored entry names; renaming one would break reading of data already
    /// serialized under it.
    /// </summary>
    private const string ENTRY_ZONE_PARAMETER = "PolygonParameter";
    private const string ENTRY_MAX_OBJECT_COUNT_PARAMETER = "MaxObjectCountParameter";

    [Framework.Utility.Serialize(ENTRY_ZONE_PARAMETER)]
    private readonly PolygonParameter _zone;
    [Framework.Utility.Serialize(ENTRY_MAX_OBJECT_COUNT_PARAMETER)]
    private readonly MaxObjectCountParameter _maxCount;

    public ManyObjectsInZoneCriterion(VmdaSourceParameter vmdaSourceParameter, PolygonParameter zone, MaxObjectCountParameter maxCount, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
        : base(vmdaSourceParameter, minSize, maxSize, color, objectTypeParameter)
    {
        // Each argument passes through Guard.ArgumentNotNull, and its returned value is what gets
        // stored. The base constructor has already run, so the inherited fields are set before the
        // list is filled.
        _zone = Guard.ArgumentNotNull(zone, nameof(zone));
        _maxCount = Guard.ArgumentNotNull(maxCount, nameof(maxCount));

        FillParameterList();
    }

    public ManyObjectsInZoneCriterion(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // This path has no fallback defaults, so the list holds whatever the base deserialization
        // placed in the zone and count fields.
        FillParameterList();
    }

    public override bool IsAbandonedObjectAvailable => true;

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_zone);
        ParameterList.Add(_maxCount);
    }
}
