/*
 * Extends the MomentQuest criterion with a minimum and maximum object velocity. Both are
 * serialized under their own entry names alongside the five inherited parameters. The regular
 * constructor forwards the shared parameters to MqCriterion before storing the velocity pair.
 * FillParameterList appends the two velocity parameters after everything the base added.
 */
using System;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

using TrackParameters = DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using TrackObjects = DRAREREX.System.MomentQuest.Model.Criterion.TrackObjects;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    public class MqVelocityCriterion : MqCriterion
    {
        private const String ENTRY_MIN_OBJECT_VELOCITY_PARAMETER = "minObjectVelocityParameter";
        private const String ENTRY_MAX_OBJECT_VELOCITY_PARAMETER = "maxObjectVelocityParameter";

        [Serialize(ENTRY_MIN_OBJECT_VELOCITY_PARAMETER)]
        protected readonly MinObjectVelocityParameter MinVelocity;

        [Serialize(ENTRY_MAX_OBJECT_VELOCITY_PARAMETER)]
        protected readonly MaxObjectVelocityParameter MaxVelocity;

        /// <summary>
        /// Takes the arguments as source, velocity pair, size pair, color, type. It hands five of
        /// them to the base first, so the base Guard calls run before the velocity ones.
        /// </summary>
        protected MqVelocityCriterion(VmdaSourceParameter vmdaSourceParameter, MinObjectVelocityParameter minVelocity, MaxObjectVelocityParameter maxVelocity, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
            : base(vmdaSourceParameter, minSize, maxSize, color, objectTypeParameter)
        {

            MinVelocity = Guard.ArgumentNotNull(minVelocity, "minVelocity");
            MaxVelocity = Guard.ArgumentNotNull(maxVelocity, "maxVelocity");
        }


        /// <summary>
        /// Stores nothing itself and relies on the base chain to process info.
        /// </summary>
        protected MqVelocityCriterion(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected override void FillParameterList()
        {
            // Calling the base first makes the final list the five MqCriterion parameters followed
            // by MinVelocity and then MaxVelocity.
            base.FillParameterList();
            ParameterList.Add(MinVelocity);
            ParameterList.Add(MaxVelocity);
        }
    }
} // namespace
