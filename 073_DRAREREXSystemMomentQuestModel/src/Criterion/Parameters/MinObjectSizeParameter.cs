/*
 * Size parameter whose default rectangle (0.45, 0.45, 0.1, 0.1) is a 0.1 square centred at (0.5,
 * 0.5), inside the maximum default.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class MinObjectSizeParameter : BaseObjectSizeParameter
    {
        public MinObjectSizeParameter()
        {
            Rectangle = new RectangleF(0.45f, 0.45f, 0.1f, 0.1f);
        }

        public MinObjectSizeParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
