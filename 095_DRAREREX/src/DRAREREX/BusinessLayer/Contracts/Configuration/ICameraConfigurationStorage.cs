/*
 * Camera-side settings keyed by camera name: a privacy mask, overlay text and a list of queries
 * per camera, plus a revision and a modified flag. GetAllQueries returns the query list of each
 * stored camera, keyed by its name.
 */
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface ICameraConfigurationStorage
    {
        long Revision { get; set; }
        bool IsModified { get; set; }

        bool Contains(string cameraName);
        IPrivacyMaskSettings GetPrivacyMaskSettings(string cameraName);
        IOverlayTextSettings GetOverlayTextSettings(string cameraName);
        IEnumerable<IQuery> GetQueries(string cameraName);
        IDictionary<string, IEnumerable<IQuery>> GetAllQueries();

        void SetQueries(string cameraName, IEnumerable<IQuery> queries);
        void SetPrivacyMaskSettings(string cameraName, IPrivacyMaskSettings settings);
        void SetOverlayTextSettings(string cameraName, IOverlayTextSettings settings);
        void Remove(string cameraName);
        /// <summary>
        /// Takes a map from camera name to camera name, the key under which each entry here is
        /// stored.
        /// </summary>
        void Replace(IDictionary<string, string> cameraNameMap);
    }
}
