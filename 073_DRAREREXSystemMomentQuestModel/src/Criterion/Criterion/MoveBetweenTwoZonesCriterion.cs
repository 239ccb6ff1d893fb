/*
 * A serializable velocity criterion that adds a related-zones parameter to the filters handled by
 * MqVelocityCriterion and appends it after the inherited entries in the parameter list.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class MoveBetweenTwoZonesCriterion : MqVelocityCriterion
    {
        private const string ENTRY_RELATED_ZONES_PARAMETER = "relatedZonesParameter";

        [Serialize(ENTRY_RELATED_ZONES_PARAMETER)]
        private readonly RelatedZonesParameter _zones;

        /// <summary>
        /// Takes size limits before velocity limits but hands them to the base in
        /// velocity-then-size order, so callers must match this constructor's order, not the
        /// base's.
        /// </summary>
        public MoveBetweenTwoZonesCriterion(VmdaSourceParameter vmdaSourceParameter, 
            HeatmapParameter heatmapParameter, 
            RelatedZonesParameter zones,
            MinObjectSizeParameter minObjectSizeParameter, 
            MaxObjectSizeParameter maxObjectSizeParameter, 
            MinObjectVelocityParameter minObjectVelocityParameter, 
            MaxObjectVelocityParameter maxObjectVelocityParameter, 
            ColorRangeParameter colorRangeParameter,
            ObjectTypeParameter objectTypeParameter
            )
            : base(vmdaSourceParameter, heatmapParameter, minObjectVelocityParameter, maxObjectVelocityParameter, minObjectSizeParameter, maxObjectSizeParameter, colorRangeParameter, objectTypeParameter)
        {
            // The field is assigned before FillParameterList runs, because the list adds _zones
            // and would otherwise receive null.
            _zones = Guard.ArgumentNotNull(zones, "zones");
            FillParameterList();
        }

        public MoveBetweenTwoZonesCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // ParameterList has no Serialize attribute, so this constructor rebuilds it from the
            // fields, as the other constructor does.
            FillParameterList();
        }

        public override string ToString()
        {
            return string.Format("Size - '{0}..{1}', Velocity - '{2}..{3}', ColorRange - '{4}'", MinSize, MaxSize, MinVelocity, MaxVelocity, Color);
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();

            ParameterList.Add(_zones);
        }
    }
}
