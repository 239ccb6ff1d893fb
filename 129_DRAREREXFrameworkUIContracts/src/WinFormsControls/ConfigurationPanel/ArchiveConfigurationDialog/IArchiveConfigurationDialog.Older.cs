using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// The camera-by-archive grid of the older archives tab (111's CameraToArchiveBindingController drives it): row 0
    /// holds the archive headers, column 0 the camera titles, every other cell one binding's picture.
    /// </summary>
    public partial interface IArchiveConfigurationDialog
    {
        event DataEventHandler<CrossMappingCellLocation> SelectedCameraToArchiveBindingChanged;

        CrossMappingCellLocation SelectedPairArchiveAndCamera { get; }

        void ReinitializeArchivesToCamerasLinking(string hostName, int columnCount, IEnumerable<Bitmap[]> data,
            IList<string> archiveNames, bool toPreserveCurrentSelection);

        void UpdateCameraToArchiveImage(CrossMappingCellLocation cellLocation, Bitmap image);

        /// <summary>
        /// Shows the properties of the selected binding; null for both clears them.
        /// </summary>
        void ReinitializeLinkedCameraToArchiveProperties(IDisplayableObject displayableObject, IBaseObjectDescriptor descriptor);
    }
}
