/*
 * Velocity parameter whose default segment runs from x 0.425 to 0.575 at y 0.9. It matches the
 * maximum default except for its height, 0.9 against 0.95.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class MinObjectVelocityParameter : BaseObjectVelocityParameter
    {
        public MinObjectVelocityParameter()
        {
            BeginPoint = new PointF(0.425f, 0.9f);
            EndPoint = new PointF(0.575f, 0.9f);
        }

        public MinObjectVelocityParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
