/*
 * Kinds of object-info change, numbered from one.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    public enum VmdaObjectInfoType
    {
        Appeared = 1,
        Disappeared = 2,
        GeometryChanged = 3,
    }
}
