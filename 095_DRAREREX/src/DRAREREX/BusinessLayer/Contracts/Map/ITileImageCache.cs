/*
 * Disposable cache of tile images keyed by resource name. TouchImage looks an image up, and
 * ReleaseImage releases it. RemoveUnusedImages takes the list of names still in use.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represents cache entity
    /// </summary>
    public interface ITileImageCache : IDisposable
    {
        void Add(string resourceName, ITileImage image);

        bool TouchImage(string resourceName, out ITileImage tileImage);

        void ReleaseImage(string resourceName);

        void RemoveUnusedImages(IList<string> actualImages);
    }
}
