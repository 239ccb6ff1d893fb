using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// An icon of a device's visualization, by its image name; the image itself is loaded on demand.
    /// </summary>
    public interface IIconVisualization : IUIAHelpTextSupport
    {
        string Name { get; }

        /// <summary>
        /// Null when the image cannot be had.
        /// </summary>
        Task<Stream> GetIconAsync(CancellationToken token);
    }
}
