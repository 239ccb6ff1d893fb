/*
 * Declares reading one page of a request's faces under sort and filter options, and adding or
 * removing a face category on a named server.
 */
namespace DRAREREX.Reporting.FacePlugin.Contract 
{ 
    using System; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 

    public interface IFaceProvider
    {
        FacePage GetFaces(Guid requestUid, int pageIndex, int pageSize, FaceSortOptions sort, FaceFilterOptions filter);

        void SetCategory(String server, Guid faceId, Guid categoryId);

        void RemoveCategory(String server, Guid faceId, Guid categoryId);
    } 
} 
