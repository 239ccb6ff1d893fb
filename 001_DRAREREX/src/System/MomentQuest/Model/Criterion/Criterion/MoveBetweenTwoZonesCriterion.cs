/*
 * Describes a criterion for movement between related zones. It adds a RelatedZonesParameter to the
 * size, velocity, colour and object-type parameters handled by the MqVelocityCriterion base.
 * FillParameterList appends that parameter to ParameterList after the base entries.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion;

[Serializable]
public class MoveBetweenTwoZonesCriterion : MqVelocityCriterion
{
    /// <summary>
    /// Stored entry name for the zones field; changing it would stop it matching previously
    /// serialized data.
    /// </summary>
    private const string ENTRY_RELATED_ZONES_PARAMETER = "relatedZonesParameter";

    [Framework.Utility.Serialize(ENTRY_RELATED_ZONES_PARAMETER)]
    private readonly RelatedZonesParameter _zones;

    public MoveBetweenTwoZonesCriterion(VmdaSourceParameter vmdaSourceParameter, RelatedZonesParameter zones, MinObjectSizeParameter minObjectSizeParameter, MaxObjectSizeParameter maxObjectSizeParameter, MinObjectVelocityParameter minObjectVelocityParameter, MaxObjectVelocityParameter maxObjectVelocityParameter, ColorRangeParameter colorRangeParameter, ObjectTypeParameter objectTypeParameter)
        : base(vmdaSourceParameter, minObjectVelocityParameter, maxObjectVelocityParameter, minObjectSizeParameter, maxObjectSizeParameter, colorRangeParameter, objectTypeParameter)
    {
        _zones = Guard.ArgumentNotNull(zones, nameof(zones));

        FillParameterList();
    }

    public MoveBetweenTwoZonesCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        FillParameterList();
    }

    /// <summary>
    /// The text covers only size, velocity and colour range; neither the zones nor the time filter
    /// appear in it.
    /// </summary>
    public override string ToString() => $"Size - '{MinSize}..{MaxSize}', Velocity - '{MinVelocity}..{MaxVelocity}', ColorRange - '{Color}'";

    protected override void FillParameterList()
    {
        base.FillParameterList();

        ParameterList.Add(_zones);
    }
}
