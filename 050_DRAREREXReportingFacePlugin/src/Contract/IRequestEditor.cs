/*
 * Declares deleting several requests in one call and setting or removing a request's bookmark with
 * tags and a comment.
 */
namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;

    public interface IRequestEditor
    {
        void Delete(Guid[] requestIds);

        void SetBookmark(Guid request, String[] tags, String comment);

        void DeleteBookmark(Guid request);
    }
}
