using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive
{
    /// <summary>
    /// Типы графических примитивов, используемых при взаимодействии сервер-клиент и при сохранении в БД
    /// </summary>
    [Serializable]
    public enum CommentPrimitiveType
    {
        /// <summary>
        /// These values are persisted and sent between server and client, so their order must not
        /// change.
        /// </summary>
        None,
        Rectangle,
        Point,
        Ellipse,
        RectangleMask,
        EllipseMask,
        Remove,
    }
}
