/*
 * Declares asynchronous export to file, either for one request or for a set of requests; each call
 * returns an IExportProcessAdapter, which StopAdapterWork later takes to end that work.
 */
using System;
using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Export;

namespace DRAREREX.System.Video.Contracts.Model.Export
{
    public interface IExportToFileProcessor
    {
        /// <summary>
        /// Происходит при обновлении парамтеров операции экспорта.
        /// </summary>
        event EventHandler ExportUpdated;

        IExportProcessAdapter ExportToFileAsync(IExportToFileRequest request);
        IExportProcessAdapter ExportAllInOneAsync(IEnumerable<IExportToFileRequest> requests);
        void StopAdapterWork(IExportProcessAdapter adapter); 
        
    }
}
