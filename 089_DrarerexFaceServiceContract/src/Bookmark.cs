/*
 * Holds a request's bookmark tag strings and a free-text comment.
 */
namespace Drarerex.FaceService.Contract
{
    public class Bookmark
    {
        public string[] Tags { get; set; }

        public string Comment { get; set; }
    }
}
