/*
 * A map that also carries a settable keywords string.
 */
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IGeoMap : IMap
    {
        string Keywords { get; set; }
    }
}
