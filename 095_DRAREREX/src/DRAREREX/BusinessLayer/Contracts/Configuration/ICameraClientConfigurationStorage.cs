/*
 * Client-side camera storage keyed by camera name, holding one query and one set of fragment
 * search settings per camera, plus a revision number. Contains tests for a camera's entry, and
 * Remove drops it.
 */
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface ICameraClientConfigurationStorage
    {
        long Revision { get; set; }

        IQuery GetQuery(string cameraName);
        IFragmentsSearchSettings GetFragmentsSearchSettings(string cameraName);
        void SetQuery(string cameraName, IQuery query);
        void SetFragmentsSearchSettings(string cameraName, IFragmentsSearchSettings settings);
        void Remove(string cameraName);
        bool Contains(string cameraName);
    }
}
