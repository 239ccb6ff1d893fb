/*
 * A Directory counts as empty when its Uid is Guid.Empty.
 */
namespace Drarerex.Analytics.DataContract
{
    public static class DirectoryExtensions
    {
        public static bool IsEmpty(this Directory d)
        {
            return System.Guid.Empty == d.Uid;
        }
    }
}
