using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    /// <summary>
    /// Reader of <see cref="SAppDataRenderingResults"/>.
    /// </summary>
    public interface IAppDataReader
    {
        /// <summary>
        /// Reads <paramref name="appData"/> content.
        /// </summary>
        /// <param name="appData">The instance of <see cref="SAppDataRenderingResults"/>.</param>
        void Read(SAppDataRenderingResults appData);

        /// <summary>
        /// Reflects the last Read call; FrameType tells whether these objects form a whole frame or
        /// a change to the one before.
        /// </summary>
        IReadOnlyCollection<AppDataObject> FrameObjects { get; }
        AppDataFrameType FrameType { get; }
    }
}
