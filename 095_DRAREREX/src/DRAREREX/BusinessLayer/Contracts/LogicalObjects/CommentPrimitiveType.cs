/*
 * Serializable kinds of comment shapes, with mask variants and a Remove entry.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    [Serializable]
    public enum CommentPrimitiveType
    {
        None,
        Rectangle,
        Point,
        Ellipse,
        RectangleMask,
        EllipseMask,
        Remove,
    }
}
