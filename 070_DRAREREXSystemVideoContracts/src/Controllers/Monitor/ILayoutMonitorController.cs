using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// The controller of a layout of cells in which videos are played.
    /// </summary>
    public partial interface ILayoutMonitorController
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new layout creating.
        /// </summary>
        /// <value><c>true</c> if this instance is new layout creating; otherwise, <c>false</c>.</value>
        bool IsNewLayoutCreating { get; set; }

        /// <summary>
        /// Indicates that we entered on layout which have more pages than one
        /// </summary>
        int LayoutPagingActive { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is layout editing mode.
        /// </summary>
        /// <value><c>true</c> if this instance is layout editing mode; otherwise, <c>false</c>.</value>
        bool IsLayoutOrImmersionEditingMode { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is editing mode.
        /// </summary>
        /// <value><c>true</c> if this instance is editing mode; otherwise, <c>false</c>.</value>
        bool IsEditingMode { get; }

        /// <summary>
        /// Gets the business layer provider.
        /// </summary>
        IBusinessLayerProvider BusinessLayerProvider { get; }

        /// <summary>
        /// Start managing a set of monitor cells. At the start, there are no cells in the set.
        /// </summary>
        /// <param name="businessLayerProvider">The business layer provider.</param>
        void Start(IBusinessLayerProvider businessLayerProvider);

        /// <summary>
        /// Stops managing the set of monitor cells.
        /// </summary>
        void Stop();

        /// <summary>
        /// Apply a layout to a set of monitor cells, changes the number and location of cells in accordance with
        /// the settings of the layout.
        /// </summary>
        /// <param name="layout">The layout.</param>
        void ApplyLayout(ILayout layout);

        /// <summary>
        /// Gets the last applied layout, applied layout can differ from the original layout.
        /// </summary>
        /// <returns></returns>
        ILayout GetLastAppliedLayout();

        /// <summary>
        /// Gets the current layout.
        /// </summary>
        ILayout CurrentLayout { get; }

        /// <summary>
        /// Gets or sets the size of a logical screen in pixels.
        /// </summary>
        /// <value>The size of a logical screen in pixels.</value>
        Size ScreenResolution { get; set; }

        /// <summary>
        /// Occurs when layout is applied.
        /// </summary>
        event EventHandler LayoutApplied;

        /// <summary>
        /// Occurs when layout switching required.
        /// </summary>
        event DataEventHandler<ILayout> LayoutSwitchingRequired;

        /// <summary>
        /// Updates content of current layout by updating cell data for passed viewports.
        /// </summary>
        /// <param name="viewportIdCollection">Collection of viewports, for which content needs to be updated.</param>
        void UpdateContent(IEnumerable<int> viewportIdCollection);

        /// <summary>
        /// Gets the inner viewport for channels.
        /// Inner viewport id is a viewport id for image rendering and user controls.
        /// Region of the videochannel without overlapping controls is a inner viewport region.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <returns></returns>
        int GetInnerViewportId(int channelId);

        /// <summary>
        /// Gets the camera adapter assigned to channel.
        /// </summary>
        /// <param name="channelId">ID of a channel, to get the camera for.</param>
        /// <returns>An instance of a camera that is assigned to the channel.</returns>
        ICameraAdapter GetCameraAdapter(int channelId);

        /// <summary>
        /// Gets the channel id of cell that is bound to passed viewport id.
        /// </summary>
        int? GetChannelIdByViewportId(int viewportId);

        /// <summary>
        /// Begins the size update of the controller. While update is running, no layout apply or cell resize is performed.
        /// </summary>
        void BeginSizeUpdate();

        /// <summary>
        /// Ends the size update of the controller. Update cells to match current container size.
        /// </summary>
        void EndSizeUpdate();

        /// <summary>
        /// Req for video data for camera without preselection for cell
        /// With all post processing - resizing, etc
        /// </summary>
        /// <param name="cameraAdapter"></param>
        /// <param name="viewportSize"></param>
        /// <param name="videoData">post-processed video data</param>
        /// <returns> viewportId</returns>
        int RequestVideoDataWithoutPreselectedFor(ICameraAdapter cameraAdapter, Size viewportSize, out IVideoData videoData);
        /// <summary>
        /// Holds the layout as last saved, so editing can be compared against it or rolled back.
        /// </summary>
        ILayout LastSavedLayout { get; set; }

        /// <summary>
        /// Tells whether layout paging may continue while a layout cell is selected.
        /// </summary>
        bool CanContinueLayoutPaddingEvenLayoutCellSelected { get; }

        /// <summary>
        /// select in current layout channel
        /// </summary>
        /// <param name="cameraAdapter"></param>	
        void SetSelectedChannelFor(ICameraAdapter cameraAdapter);

        /// <summary>
        /// Raised when the bookmark list view is shown or hidden.
        /// </summary>
        event EventHandler BookmarkListViewVisibleChanged;
        /// <summary>
        /// Builds the default archive name for the given channel.
        /// </summary>
        string GetDefaultArchiveName(DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel channel);
    }
}
