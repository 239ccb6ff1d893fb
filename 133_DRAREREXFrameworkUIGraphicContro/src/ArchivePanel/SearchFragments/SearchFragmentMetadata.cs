using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    public class SearchFragmentMetadata : ISearchFragmentMetadata
    {
        /// <summary>
        /// Both values are stored as given, without null checks; either one may be null.
        /// </summary>
        public SearchFragmentMetadata(IAlert alert, DetectorEventArgs detectorEventArgs)
        {
            Alert = alert;
            DetectorEventArgs = detectorEventArgs;
        }

        /// <summary>
        /// Alert to display as thumbnail's data
        /// </summary>
        public IAlert Alert { get; }

        /// <summary>
        /// Detector event argument to display as thumbnail's data
        /// </summary>
        public DetectorEventArgs DetectorEventArgs { get; }
    }
}
