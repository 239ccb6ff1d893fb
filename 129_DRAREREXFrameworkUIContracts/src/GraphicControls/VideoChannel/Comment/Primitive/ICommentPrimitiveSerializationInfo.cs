using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive
{
    /// <summary>
    /// Интерфейс предоставляет функциональность хранения и извлечения информации для консистентного сохранения состояния комментария.
    /// В том числе и между разными пользователями.
    /// </summary>
    public interface ICommentPrimitiveSerializationInfo
    {
        /// <summary>
        /// State of a comment primitive that is persisted and shared between users. The per-time
        /// collections hold animated masks.
        /// </summary>
        Guid Guid { get; set; }

        CommentPrimitiveType Type { get; set; }

        byte Alpha { get; set; }

        RectangleF Rectangle { get; set; }

        PointF Point { get; set; }

        EllipsF Ellips { get; set; }
        IDictionary<DateTime, EllipsF> EllipsCollection { get; set; }
        IDictionary<DateTime, RectangleF> RectsCollection { get; set; }

        /// <summary>
        /// Produces the string form that is stored or transmitted.
        /// </summary>
        String GetSerializationString();
    }
}
