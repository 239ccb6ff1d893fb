/*
 * Gives the two directions, horizontal and vertical, a layout can follow.
 */
namespace DRAREREX.Framework.UI.Layouts
{
    public enum Orientation
    {
        HORIZONTAL,
        VERTICAL
    }
}
