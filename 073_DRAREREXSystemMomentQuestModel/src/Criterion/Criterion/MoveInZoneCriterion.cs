/*
 * A serializable velocity criterion that adds a zone polygon, a direction and an enter-or-exit
 * setting to the filters of MqVelocityCriterion, and reports that abandoned objects can be
 * detected. Both constructors end by rebuilding ParameterList, so the three zone parameters follow
 * the inherited entries in a fixed order.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class MoveInZoneCriterion: MqVelocityCriterion
    {
        /// <summary>
        /// Overrides the false default from SerializableCriterion.
        /// </summary>
        public override bool IsAbandonedObjectAvailable => true;

        /// <summary>
        /// These strings, not the field names, label the serialized entries. The enter-or-exit
        /// entry is named EnterOrExitZoneParameter even though its type is EnterOrExitParameter.
        /// </summary>
        private const string ENTRY_ZONE_PARAMETER = "PolygonParameter";
        private const string ENTRY_DIRECTION_PARAMETER = "DirectionParameter";
        private const string ENTRY_ENTER_EXIT_PARAMETER = "EnterOrExitZoneParameter";

        [Serialize(ENTRY_ZONE_PARAMETER)]
        private readonly PolygonParameter _zone;

        [Serialize(ENTRY_DIRECTION_PARAMETER)]
        private readonly DirectionParameter _direction;

        [Serialize(ENTRY_ENTER_EXIT_PARAMETER)]
        private readonly EnterOrExitParameter _enterOrExit;

        public MoveInZoneCriterion(VmdaSourceParameter vmdaSourceParameter, 
            HeatmapParameter heatmapParameter, 
            PolygonParameter zone, 
            DirectionParameter direction, 
            MinObjectVelocityParameter minVelocity, 
            MaxObjectVelocityParameter maxVelocity, 
            MinObjectSizeParameter minSize, 
            MaxObjectSizeParameter maxSize, 
            ColorRangeParameter color,
            EnterOrExitParameter enterOrExit,
            ObjectTypeParameter objectTypeParameter)
            : base(vmdaSourceParameter, heatmapParameter, minVelocity, maxVelocity, minSize, maxSize, color, objectTypeParameter)
        {
            // All three fields must be set before FillParameterList, which adds them to the list.
            _zone = Guard.ArgumentNotNull(zone, "zone");
            _direction = Guard.ArgumentNotNull(direction, "direction");
            _enterOrExit = Guard.ArgumentNotNull(enterOrExit, "enterOrExit");
            FillParameterList();
        }

        public MoveInZoneCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            // After the inherited entries, the order is zone, direction, then enter-or-exit;
            // consumers of Parameters see this sequence.
            ParameterList.Add(_zone);
            ParameterList.Add(_direction);
            ParameterList.Add(_enterOrExit);
        }
    }
}
