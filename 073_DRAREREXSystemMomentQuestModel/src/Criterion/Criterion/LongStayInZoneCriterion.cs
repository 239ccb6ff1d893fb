/*
 * Criterion pairing a polygon zone with a duration parameter, on top of MqCriterion's source,
 * heatmap, size, color and type parameters. It also reports abandoned-object support as available.
 * The zone and duration are appended after the base parameters, in that order.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class LongStayInZoneCriterion : MqCriterion
    {
        public override bool IsAbandonedObjectAvailable => true;

        /// <summary>
        /// Entry names used as keys in the serialized data for the zone and the duration.
        /// </summary>
        private const string ENTRY_ZONE_PARAMETER = "PolygonParameter";
        private const string ENTRY_DURATION_PARAMETER = "DurationParameter";

        [Serialize(ENTRY_ZONE_PARAMETER)]
        private readonly PolygonParameter _zone;
        [Serialize(ENTRY_DURATION_PARAMETER)]
        private readonly DurationParameter _duration;

        public LongStayInZoneCriterion(VmdaSourceParameter vmdaSourceParameter,
            HeatmapParameter heatmapParameter, PolygonParameter zone, DurationParameter duration, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
            : base(vmdaSourceParameter, heatmapParameter, minSize, maxSize, color, objectTypeParameter)
        {
            _zone = Guard.ArgumentNotNull(zone, "zone");
            _duration = Guard.ArgumentNotNull(duration, "duration");
            // MqCriterion's constructor already filled the list through this override before _zone
            // and _duration were assigned. This second fill appends the assigned values.
            FillParameterList();
        }

        public LongStayInZoneCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_zone);
            ParameterList.Add(_duration);
        }
    }
}
