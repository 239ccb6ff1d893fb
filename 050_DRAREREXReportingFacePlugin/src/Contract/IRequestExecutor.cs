/*
 * Declares starting a search from request details and a photo, cancelling it by identifier, and
 * reading its status.
 */
namespace DRAREREX.Reporting.FacePlugin.Contract 
{ 
    using System; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 

    public interface IRequestExecutor
    { 
        void Create(RequestInfo requestInfo, FacePhoto photo); 

        void Cancel(Guid requestId); 

        RequestStatus GetStatus(Guid requestId); 
    } 
} 
