/*
 * Holds the comment and tags copied from a service request bookmark.
 */
namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    public class Bookmark
    {
        public string[] Tags { get; set; }
        public string Comment { get; set; }
    }
}
