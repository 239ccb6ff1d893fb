/*
 * Size parameter whose default rectangle (0.1, 0.1, 0.8, 0.8) spans 0.1 to 0.9 on both axes,
 * centred at (0.5, 0.5).
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class MaxObjectSizeParameter : BaseObjectSizeParameter
    {
        public MaxObjectSizeParameter()
        {
            Rectangle = new RectangleF(0.1f, 0.1f, 0.8f, 0.8f);
        }

        public MaxObjectSizeParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
