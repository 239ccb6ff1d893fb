/*
 * Velocity parameter whose default segment runs from x 0.425 to 0.575 at y 0.95, a length of 0.15
 * centred on x 0.5.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
	[Serializable]
	public class MaxObjectVelocityParameter : BaseObjectVelocityParameter
	{
		public MaxObjectVelocityParameter()
		{
			BeginPoint = new PointF(0.425f, 0.95f);
			EndPoint = new PointF(0.575f, 0.95f);
		}

		public MaxObjectVelocityParameter(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
