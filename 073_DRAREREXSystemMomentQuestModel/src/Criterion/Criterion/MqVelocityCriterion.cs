/*
 * Adds minimum and maximum object velocity parameters to MqCriterion's shared set, appending them
 * after the base parameters. Neither constructor fills ParameterList itself. In the regular
 * constructor the list was built inside MqCriterion before MinVelocity and MaxVelocity were
 * assigned, so a subclass must run FillParameterList again after construction, as
 * LineIntersectionCriterion does. The deserializing constructor relies on the fill that
 * MqCriterion's initCriterion performs.
 */
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    public class MqVelocityCriterion : MqCriterion
    {
        private const string ENTRY_MIN_OBJECT_VELOCITY_PARAMETER = "minObjectVelocityParameter";
        private const string ENTRY_MAX_OBJECT_VELOCITY_PARAMETER = "maxObjectVelocityParameter";

        [Serialize(ENTRY_MIN_OBJECT_VELOCITY_PARAMETER)]
        protected readonly MinObjectVelocityParameter MinVelocity;
        [Serialize(ENTRY_MAX_OBJECT_VELOCITY_PARAMETER)]
        protected readonly MaxObjectVelocityParameter MaxVelocity;

        protected MqVelocityCriterion(VmdaSourceParameter vmdaSourceParameter,
            HeatmapParameter heatmapParameter, MinObjectVelocityParameter minVelocity,
            MaxObjectVelocityParameter maxVelocity, MinObjectSizeParameter minSize,
            MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
            : base(vmdaSourceParameter, heatmapParameter, minSize, maxSize, color, objectTypeParameter)
        {
            MinVelocity = Guard.ArgumentNotNull(minVelocity, "minVelocity");
            MaxVelocity = Guard.ArgumentNotNull(maxVelocity, "maxVelocity");
        }

        /// <summary>
        /// No own step here; the list is built by MqCriterion's constructor through the overrides.
        /// </summary>
        protected MqVelocityCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(MinVelocity);
            ParameterList.Add(MaxVelocity);
        }
    }
}
