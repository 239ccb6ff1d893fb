/*
 * An archive iterator that also reports whether it is embedded.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    public interface INblArchiveIterator : IArchiveIterator
    {
        bool IsEmbedded { get; }
    }
}
