/*
 * Criterion for objects crossing a line. It adds a line parameter on top of the velocity, size,
 * color, type, source and heatmap parameters of MqVelocityCriterion, and the line is appended last
 * to ParameterList.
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
    public class LineIntersectionCriterion : MqVelocityCriterion
    {
        /// <summary>
        /// Entry name under which the line parameter is serialized.
        /// </summary>
        private const string ENTRY_LINE_PARAMETER = "LineParameter";

        [Serialize(ENTRY_LINE_PARAMETER)]
        private readonly LineParameter _line;

        public LineIntersectionCriterion(VmdaSourceParameter vmdaSourceParameter,
            HeatmapParameter heatmapParameter, LineParameter line, MinObjectVelocityParameter minVelocity,
            MaxObjectVelocityParameter maxVelocity, MinObjectSizeParameter minSize, MaxObjectSizeParameter maxSize, ColorRangeParameter color, ObjectTypeParameter objectTypeParameter)
            : base(vmdaSourceParameter, heatmapParameter, minVelocity, maxVelocity, minSize, maxSize, color, objectTypeParameter)
        {
            _line = Guard.ArgumentNotNull(line, "line");
            // The base constructor already ran this virtual override while _line was still
            // unassigned. Running it again after the assignment appends the actual line.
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
