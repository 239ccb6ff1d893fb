// Stand-in for GMap.NET's map core (the map library is not served by any registry): so far only the zoom limits
// the project sets on it.
using System;

namespace GMap.NET.Internals
{
    public class Core : IDisposable
    {
        public int minZoom;

        public int maxZoom;

        public void Dispose()
        {
        }
    }
}
