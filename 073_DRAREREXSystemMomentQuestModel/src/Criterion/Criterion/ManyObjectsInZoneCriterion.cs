/*
 * Criterion pairing a polygon zone with a maximum object count, on top of MqCriterion's source,
 * heatmap, size, color and type parameters. It reports abandoned-object support as available. The
 * zone and then the count are appended after the base parameters.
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
    public class ManyObjectsInZoneCriterion : MqCriterion
    {
        public override bool IsAbandonedObjectAvailable => true;

        /// <summary>
        /// Serialized entry names for the zone and the count; "PolygonParameter" is the same name
        /// LongStayInZoneCriterion uses for its zone.
        /// </summary>
        private const string ENTRY_ZONE_PARAMETER = "PolygonParameter";
        private const string ENTRY_MAX_OBJECT_COUNT_PARAMETER = "MaxObjectCountParameter";

        [Serialize(ENTRY_ZONE_PARAMETER)]
        private readonly PolygonParameter _zone;
        [Serialize(ENTRY_MAX_OBJECT_COUNT_PARAMETER)]
        private readonly MaxObjectCountParameter _maxCount;

        public ManyObjectsInZoneCriterion(VmdaSourceParameter vmdaSourceParameter,
            HeatmapParameter heatmapParameter, PolygonParameter zone, MaxObjectCountParameter maxCount, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
            : base(vmdaSourceParameter, heatmapParameter, minSize, maxSize, color, objectTypeParameter)
        {
            _zone = Guard.ArgumentNotNull(zone, "zone");
            _maxCount = Guard.ArgumentNotNull(maxCount, "maxCount");
            // This is the second fill. The first one ran inside MqCriterion's constructor, through
            // this override, while _zone and _maxCount were still unassigned, so only this call
            // appends their assigned values.
            FillParameterList();
        }

        public ManyObjectsInZoneCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_zone);
            ParameterList.Add(_maxCount);
        }
    }
}
