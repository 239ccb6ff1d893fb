/*
 * Opens a stream for a map image resource; IMapManager extends this contract.
 */
using System.IO;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IMapImageResourceLoader
    {
        Stream OpenResource(IMapImageResource resource);
    }
}
