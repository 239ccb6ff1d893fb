/*
 * Velocity-based criterion that adds a line to the source, velocity, size, colour and object type
 * parameters passed on to MqVelocityCriterion. The constructor hands those to the base and keeps
 * the line; FillParameterList places the line after the base entries, and the deserializing
 * constructor fills the list the same way.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using Geometry = DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class LineIntersectionCriterion : MqVelocityCriterion
    {
        private const string ENTRY_LINE_PARAMETER = "LineParameter";

        [Serialize(ENTRY_LINE_PARAMETER)] private readonly LineParameter _line;

        public LineIntersectionCriterion(
            VmdaSourceParameter vmdaSourceParameter,
            LineParameter line,
            MinObjectVelocityParameter minVelocity, MaxObjectVelocityParameter maxVelocity,
            MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize,
            ColorRangeParameter color,
            ObjectTypeParameter objectTypeParameter)
            : base(
                vmdaSourceParameter,
                minVelocity, maxVelocity,
                minSize, maxSize,
                color, objectTypeParameter)
        {
            // Guard.ArgumentNotNull returns the argument it checks, so the check and the
            // assignment happen in one step, before the list is filled.
            _line = Guard.ArgumentNotNull(line, nameof(line));
            FillParameterList();
        }

        public LineIntersectionCriterion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            FillParameterList();
        }

        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_line);
        }
    }
}
