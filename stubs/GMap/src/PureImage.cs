// Stand-in for GMap.NET's PureImage (the map library is not served by any registry): the tile image base class
// with the members the project calls.
using System;
using System.IO;

namespace GMap.NET
{
    /// <summary>
    /// A tile image: its encoded bytes, whether it was taken from a lower zoom level, and whether it marks a failed load.
    /// </summary>
    public abstract class PureImage : IDisposable
    {
        public MemoryStream Data { get; set; }

        public bool IsParent { get; set; }

        public bool IsFailedLoad { get; set; }

        public virtual void Dispose()
        {
            if (Data != null)
            {
                Data.Dispose();
                Data = null;
            }
        }
    }
}
