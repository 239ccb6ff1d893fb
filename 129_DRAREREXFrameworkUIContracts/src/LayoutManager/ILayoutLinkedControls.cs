/*
 * Links the video channel cells of a layout. It holds the controls near to and linked with the
 * selected control, and lists groups of stitched channels. It answers link queries by control or
 * by cell index, and changes the stitching crop and transform for each channel view.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    public interface ILayoutLinkedControls
    {
        /// <summary>
        /// Takes the old cell indexes and the new cell bounds as two separate lists, together with
        /// the layout they belong to.
        /// </summary>
        void ApplyLayoutTransformation(ILayout layout, IList<int> oldCellIndexCollection, 
            IList<System.Drawing.RectangleF> newCellBoundsCollection);

        IList<ISelectableControl> SelectedControlNearControls { get; set; }
        IList<ISelectableControl> SelectedControlLinkedControls { get; set; }

        event System.EventHandler SelectedControlCollectionsChanged;
        event System.EventHandler StitchedChannelsListChanged;

        /// <summary> Обновить текущий layout.</summary>
        void RefreshLayoutData();

        void RemoveInvalidLinksFor(int cellIndex);

        IList<int> GetLinkedControlsIndexes(int index);
        List<List<IVideoChannel>> StitchedChannelsList { get; }

        void LinkRequested(ISelectableControl control);

        void ChangeCellVideoStitchingCrop(IVideoChannelView view, System.Drawing.RectangleF cropRect);

        void ChangeCellVideoStitchingTransform(IVideoChannelView view, VideoStitchingTransform transform);

        IEnumerable<ISelectableControl> GetLinkedControlsFor(ISelectableControl control);

        /// <summary>
        /// Gives how two controls sit relative to each other as a LinkDirection, whose zero value
        /// is Unknown.
        /// </summary>
        LinkDirection GetControlsRelativeLocation(ISelectableControl ctrl1, ISelectableControl ctrl2);
    }
}
