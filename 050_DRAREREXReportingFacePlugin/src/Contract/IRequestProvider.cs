/*
 * Declares creating a request record, reading one by identifier, and reading the request history
 * one page at a time under sort and filter options.
 */
namespace DRAREREX.Reporting.FacePlugin.Contract 
{
    using System;
    using Drarerex.FaceService.Contract.Options;
    using DRAREREX.Reporting.FacePlugin.Models.Api;

    public interface IRequestProvider 
    { 
        void Create(RequestInfo request);

        RequestInfo GetRequest(Guid request);

        RequestPage GetRequests(Int32 pageIndex, Int32 pageSize, RequestSortOptions sort, RequestFilterOptions filter);
    } 
} 
