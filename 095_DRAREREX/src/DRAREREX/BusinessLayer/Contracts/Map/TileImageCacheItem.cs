/*
 * Tracks one cached tile image, with a generation that rises on every touch and orders eviction,
 * and a reference count that Touch raises and Release lowers.
 */
namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public class TileImageCacheItem
    {
        public int Generation { get; set; }

        public int ReferenceCount { get; set; }

        public ITileImage Image { get; set; }

        public TileImageCacheItem(ITileImage image)
        {
            // A new item starts as referenced once, so it cannot be evicted until it is released.
            Generation = 1;
            ReferenceCount = 1;
            Image = image;
        }

        public void Touch()
        {
            Generation++;
            ReferenceCount++;
        }

        public void Release()
        {
            ReferenceCount--;
        }
    }
}
