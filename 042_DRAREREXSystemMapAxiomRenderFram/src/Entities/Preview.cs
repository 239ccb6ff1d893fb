using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// The archive search results a camera marker shows above itself: visible while it holds any. A null result
    /// clears them.
    /// </summary>
    internal class Preview : Billboard
    {
        private readonly List<ISearchFragmentThumbnail> _results = new List<ISearchFragmentThumbnail>();

        public Preview(MapScene scene) : base(scene, 1d)
        {
        }

        public IReadOnlyList<ISearchFragmentThumbnail> SearchResults => _results;

        /// <summary>
        /// Adds the result and shows the preview; a null result clears the preview, and false is returned.
        /// </summary>
        public bool AddSearchResult(ISearchFragmentThumbnail result)
        {
            if (result == null)
            {
                _results.Clear();
                IsVisible = false;
                return false;
            }
            _results.Add(result);
            IsVisible = true;
            return true;
        }
    }
}
