using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    /// <summary>
    /// Declared nowhere; written from its callers (SearchFragmentsController.ReassignCamera and
    /// SearchFragmentHistoryManager.ReassignCamera): after a camera reconnects, the entries of the same camera are
    /// replaced by its new adapter.
    /// </summary>
    internal static class CameraListExtensions
    {
        public static void ReplaceWith(this IList<ICameraAdapter> cameras, ICameraAdapter camera)
        {
            for (var i = 0; i < cameras.Count; i++)
            {
                if (cameras[i].Name == camera.Name && cameras[i].Domain == camera.Domain)
                    cameras[i] = camera;
            }
        }
    }
}
