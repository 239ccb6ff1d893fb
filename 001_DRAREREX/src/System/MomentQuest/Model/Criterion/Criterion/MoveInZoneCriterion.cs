/*
 * Describes a criterion for movement within a polygon zone. It adds the zone, a direction and an
 * enter-or-exit choice to the velocity, size, colour and object-type parameters passed to the
 * MqVelocityCriterion base. Both constructors end with FillParameterList, which appends the zone,
 * direction and enter-or-exit after the base entries, in that order.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class MoveInZoneCriterion : MqVelocityCriterion
{
    /// <summary>
    /// These are the stored entry names for the three fields. ENTRY_ZONE_PARAMETER has the same
    /// text as the zone key in the other zone criteria.
    /// </summary>
    private const string ENTRY_ZONE_PARAMETER = "PolygonParameter";
    private const string ENTRY_DIRECTION_PARAMETER = "DirectionParameter";
    private const string ENTRY_ENTER_EXIT_PARAMETER = "EnterOrExitZoneParameter";

    [Framework.Utility.Serialize(ENTRY_ZONE_PARAMETER)]
    private readonly PolygonParameter _zone;
    [Framework.Utility.Serialize(ENTRY_DIRECTION_PARAMETER)]
    private readonly DirectionParameter _direction;
    [Framework.Utility.Serialize(ENTRY_ENTER_EXIT_PARAMETER)]
    private readonly EnterOrExitParameter _enterOrExit;

    public MoveInZoneCriterion(VmdaSourceParameter vmdaSourceParameter, PolygonParameter zone, DirectionParameter direction, MinObjectVelocityParameter minVelocity, MaxObjectVelocityParameter maxVelocity,
        MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color,
        EnterOrExitParameter enterOrExit, ObjectTypeParameter objectTypeParameter)
        : base(vmdaSourceParameter, minVelocity, maxVelocity, minSize, maxSize, color, objectTypeParameter)
    {
        _zone = Guard.ArgumentNotNull(zone, nameof(zone));
        _direction = Guard.ArgumentNotNull(direction, nameof(direction));
        // All three arguments pass through Guard.ArgumentNotNull before FillParameterList adds
        // them.
        _enterOrExit = Guard.ArgumentNotNull(enterOrExit, nameof(enterOrExit));

        FillParameterList();
    }

    public MoveInZoneCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        FillParameterList();
    }

    public override bool IsAbandonedObjectAvailable => true;

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_zone);
        ParameterList.Add(_direction);
        ParameterList.Add(_enterOrExit);
    }
}
