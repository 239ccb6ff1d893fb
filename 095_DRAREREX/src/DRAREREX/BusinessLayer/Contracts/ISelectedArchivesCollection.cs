/*
 * Selected archive names per camera name, read by indexer, or by TryGetValue when the camera may
 * be absent.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface ISelectedArchivesCollection
    {
        bool TryGetValue(string cameraName, out ICollection<string> selectedArchives);
        ICollection<string> this[string cameraName] { get; set; }
    }
}
