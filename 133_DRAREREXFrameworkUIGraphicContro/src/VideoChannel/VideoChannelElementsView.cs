/*
 * Builds and lays out the overlay controls drawn over one video channel. These include the camera,
 * favorite and clear buttons, sound levels, alert button and preview, time box and server time,
 * the PTZ, zoom, search and export buttons, and the heat map, equipment and comment layers. The
 * constructor creates every child through the injected factory in a fixed order and reads the
 * button dock style once to choose skin ids and whether the top-panel backgrounds exist. All
 * placement goes through one SpringLayout: OnSkinApplied sets the full set of constraints, and
 * visibility, size and location handlers rebuild the affected parts. Callers attach or replace
 * optional overlays (equipment container, comment editor, primitive editor, time picker) after
 * construction, and those methods insert them next to fixed anchors in the child list.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    /// <summary>
    /// Overlay widget for a video channel that implements IVideoChannelElementsView. Its children
    /// are positioned only by constraints on _layout; no code here sets a child's Location
    /// directly. ButtonDockStyle is re-read from the UI options on every access, but skins and the
    /// top-panel backgrounds are chosen once in the constructor.
    /// </summary>
    public sealed class VideoChannelElementsView : Widget.Widget, IVideoChannelElementsView
    {
        // Vertical margin
        public const int HORIZONTAL_MARGIN = 5;

        // Timebox height
        public const int TIME_BOX_HEIGHT = 23;

        // Offset between top border of control and edge of Time box (if no buttons panel)
        public const int ONSCREEN_OFFSET_CAUSED_BY_TOP_PANEL = 22;

        /// <summary>
        /// Top panel height (outside buttons panel)
        /// </summary>
        public const int TOP_PANEL_HEIGHT = 20;

        // Skin id of SoundLevelMute button
        public const string SOUND_LEVEL_MUTE_BUTTON_SKIN_ID = "{6E0D55C5-D3E5-4A9D-A289-00E43F95DF61}";

        // Skin id of Microphone level indicator
        public const string SOUND_LEVEL_MICROPHONE_INDICATOR_SKIN_ID = "{F85C2A1E-946F-42E8-8E43-499A95A17A62}";

        // Skin id of Microphone level mute button
        public const string SOUND_LEVEL_MICROPHONE_BUTTON_SKIN_ID = "2e807de8-afde-40d3-9b47-4de6c8649436";

        // Skin id of the bookmark button (inside buttons panel)
        public const string BOOKMARK_BUTTON_SKIN_ID = "{E8E98457-2F6E-43C4-B9A0-5EBA3A7BEB2C}";

        // Skin id of the time box (inside buttons panel)
        public const string TIME_BOX_SKIN_ID = "{7D0A4B9F-365F-4481-9122-7077171134B0}";

        // Skin id of the server time
        public const string SERVER_TIME_SKIN_ID = "{A1E7E781-C76F-4153-90CA-EF893BB4DB4E}";

        // Skin id of the camera button (inside buttons panel)
        public const string CAMERA_BUTTON_SKIN_ID = "{C24D3FA8-670F-44EB-9BDE-BDCD17EF5665}";

        // Skin id of the camera button (inside buttons panel)
        public const string CAMERA_NO_MENU_BUTTON_SKIN_ID = "{61587AAC-DCC8-427B-A47A-3BAC2B80E5F9}";

        // Skin id of top panel: play (outside buttons panel)
        public const string TOP_PANEL_PLAY_SKIN_ID = "{BB510CA3-5663-4964-B65A-17F8A6919215}";

        // Skin id of top panel: disarm (outside buttons panel)
        public const string TOP_PANEL_DISARM_SKIN_ID = "{ABBB5A9D-A801-432D-B340-DCDC3A16C8F7}";

        // Skin id of top panel: arm (outside buttons panel)
        public const string TOP_PANEL_ARM_SKIN_ID = "{C1A4F2A2-04DF-4575-832A-08FCF5137077}";

        // Skin id of top panel: alert (outside buttons panel)
        public const string TOP_PANEL_ALERT_SKIN_ID = "{2B0A4D54-AEBF-4439-861A-37F6D46FEF5B}";

        // Skin id of top panel: freeze (outside buttons panel)
        public const string TOP_PANEL_FREEZE_SKIN_ID = "{4A3E962F-B4CE-47CB-A38B-2FB624250D6A}";

        // Skin id of the bookmark button (outside buttons panel)
        public const string TOP_PANEL_BOOKMARK_BUTTON_SKIN_ID = "{C16059D6-B13E-4452-BF0D-68EB1074869B}";

        // Skin id of the time box (outside buttons panel)
        public const string TOP_PANEL_TIME_BOX_SKIN_ID = "{57FB4B96-4E12-4B57-91FD-3A1B0A675BAB}";

        // Skin id of the camera button (outside buttons panel)
        public const string TOP_PANEL_CAMERA_BUTTON_SKIN_ID = "{F1447339-D4EE-4A8D-AC66-524AD4FFEFA6}";

        // Skin id of the camera button (outside buttons panel)
        public const string TOP_PANEL_CAMERA_NO_MENU_BUTTON_SKIN_ID = "{7B0267F8-832E-476C-B199-E2C29F0188B2}";

        // Skin id of the top panel export button (outside buttons panel)
        public const string TOP_PANEL_EXPORT_BUTTON_SKIN_ID = "{02CBA11D-A001-4F6F-95F6-B738AF5E072D}";

        // Skin id of the area zoom view
        public const string AREA_ZOOM_VIEW_SKIN_ID = "{AA02E51C-DE04-497F-855B-4F602F262284}";

        // Skin id of the alert button
        public const string ALERT_ANIMATED_BUTTON_SKIN_ID = "{968322FC-F40E-48ba-86F1-69DA6159CA1B}";

        // Skin id of the image box which is used in alert button
        public const string ALERT_ANIMATED_IMAGE_BOX_SKIN_ID = "{185DEE07-BF89-493c-8EB2-AB70BBB25045}";

        // Skin id of the Sound level controls
        public const string SOUND_LEVEL_SKIN_ID = "{31DFD18E-8571-4160-B014-DE0A49C45E14}";

        // Skin id of the Perimetr navigation button
        public const string PERIMETER_NAVIGATION_SKIN_ID = "{8342BBBF-C186-4A15-82D3-AA9E2B1CA374}";

        // Skin id of the PTZ controls switcher (on-screen)
        public const string VIDEO_FRAME_PTZ_SWITCHER_SKIN_ID = "{322D0C37-CE15-4032-A607-E05E103AD71E}";

        // Skin id of the PTZ controls switcher (on top panel)
        public const string TOP_PANEL_VIDEO_FRAME_PTZ_SWITCHER_SKIN_ID = "{93C95DF6-2775-4443-B261-2FBA83C043CD}";

        // Skin id of the PTZ position
        public const string VIDEO_FRAME_PTZ_POSITION_SKIN_ID = "{A5D01B36-47FA-4B85-94B9-97DF5388AC71}";

        // Skin id of the PTZ zoom
        public const string VIDEO_FRAME_PTZ_ZOOM_SKIN_ID = "{0C8B85ED-A86E-4537-AB4E-3F7D149B4859}";

        // Skin id of the scene export area button
        public const string VIDEO_FRAME_EXPORT_AREA_SKIN_ID = "{E207FC1C-1705-4361-A0BA-9E3DFCA7F451}";

        // Skin id of the fast search button in the top panel
        public const string TOP_PANEL_FAST_SEARCH_BUTTON_SKIN_ID = "{54D3725F-1EA5-49A6-8A65-A2F28BC871F6}";

        // Skin id of the fast search button
        public const string FAST_SEARCH_BUTTON_SKIN_ID = "{ECCF3BC3-5011-44A5-861D-55DAD205A599}";

        // Skin id of Zoom In button in the top panel
        public const string TOP_PANEL_ZOOM_IN_BUTTON_SKIN_ID = "{C3887AF4-905D-49D6-9268-329BB9713251}";

        // Skin id of Zoom In button
        public const string INSIDE_ZOOM_IN_BUTTON_SKIN_ID = "{E5134A4E-C6B1-49A5-8D5F-80AF2AB15EC0}";

        // Skin id of Zoom Out button in the top panel
        public const string TOP_PANEL_ZOOM_OUT_BUTTON_SKIN_ID = "{19FE28C6-4028-4B20-84E6-C1C135851946}";

        // Skin id of Zoom Out button
        public const string INSIDE_ZOOM_OUT_BUTTON_SKIN_ID = "{ECA27E60-368B-483B-8DE1-5A549061122B}";

        // Skin id of Immersion button in the top panel
        public const string TOP_PANEL_IMMERSION_BUTTON_SKIN_ID = "{7DCE747E-8946-4C34-BCDE-D7283FBB3E69}";

        // Skin id of Immersion button
        public const string INSIDE_IMMERSION_BUTTON_SKIN_ID = "{263EBFE6-7A35-402E-8975-DC99E39FFD7F}";

        // Skin id of Export start button
        public const string INSIDE_EXPORT_BUTTON_SKIN_ID = "{3D7AB377-F7F6-4C94-9F98-918DE424CC00}";

        // Skin id of area mask button
        public const string VIDEO_FRAME_EXPORT_MASK_SKIN_ID = "{42D543EB-8F86-4721-95BB-7BFA7D0C967D}";

        // Skin id of unmask button
        public const string VIDEO_FRAME_EXPORT_VISIBLY_SKIN_ID = "{B8A3E6D1-4F72-4C9A-8E5B-1D6F3A2C7E90}";

        // Skin id of The Export Area's primitive editor
        public const string PRIMITIVE_EDITOR_SKIN_ID = "6d3a9fea-88f1-4cda-b17c-5599e7a1f176";

        // Margin equipment box and area zoom view
        private const int EQUIPMENT_VIEW_OFFSET = 4;

        /// <summary>
        /// Default size in percents of user's monitor size
        /// </summary>
        private const double DEFAULT_ALERT_PREVIEW_SIZE = 0.3;

        /// <summary>
        /// Assigned to the time box and server time controls in createNorthEastCorner.
        /// </summary>
        private const string TIME_BOX_NAME = "TimeBox";
        private const string SERVER_TIME_NAME = "ServerTime";

        /// <summary>
        /// Resolved through ServiceLocator on every read. It yields null when the provider, its
        /// configuration manager or its UI options are missing, and ButtonDockStyle then falls back
        /// to Outside.
        /// </summary>
        private IUIOptions uiOptions
        {
            get { return ServiceLocator.GetInstance<IBusinessLayerProvider>()?.MainConfigurationManager?.UIOptions; }
        }

        /// <summary>
        /// Anchor for most left-side controls: the sound levels, favorite button, waiting image and
        /// equipment container are all constrained relative to it.
        /// </summary>
        ICompositeBackgroundButton _cameraButton;
        /// <summary>
        /// Bottom-most visible control of the left stack built by setConstraintsToLevers (camera
        /// button, then SoundLevel, then AudioSourceLevel). For example, if SoundLevel is visible
        /// and AudioSourceLevel is hidden, the result is SoundLevel; if both are hidden, it is the
        /// camera button. Controls placed "below topControl" therefore start under the last visible
        /// level.
        /// </summary>
        private IGraphicControl topControl
        {
            get
            {
                if (!AudioSourceLevel.IsVisible)
                {
                    if (!SoundLevel.IsVisible)
                        return _cameraButton;

                    return SoundLevel;
                }

                return AudioSourceLevel;
            }
        }

        /// <summary>
        /// The single layout shared by every child. Methods that may leave stale edges call
        /// RemoveLayoutControl before setting new constraints; others simply set the same edges
        /// again.
        /// </summary>
        private readonly SpringLayout _layout;
        /// <summary>
        /// Left spring for EquipmentView; it stays 0 in this class.
        /// </summary>
        private readonly ConstantSpring _equipmentViewSpring = new ConstantSpring(0);
        /// <summary>
        /// Public spring objects for the bottom edges of the query view, alert button and alert
        /// preview. setLayoutConstraints and setQueryViewConstraints pass these objects to the
        /// layout instead of plain integer offsets.
        /// </summary>
        public readonly ConstantSpring QueryViewSpringY = new ConstantSpring(0);

        public readonly ConstantSpring AlertButtonSpringY = new ConstantSpring(0);
        public readonly ConstantSpring AlertPreviewSpringY = new ConstantSpring(0);

        private readonly Color _defaultButtonsColor;
        /// <summary>
        /// Alert preview size as a fraction of the client size, fixed in createAlertPreview to a
        /// value in (0, 1].
        /// </summary>
        private double _alertPreviewSize;

        /// <summary>
        /// Hidden until SetCurrentHeatMap receives non-empty data.
        /// </summary>
        private UniversalWidget _heatMapImage;
        /// <summary>
        /// Besides the on/off frame set by ActivateTransparencyFrame, it serves as the fallback
        /// position in Controls after which the comment container, primitive editor and equipment
        /// view are inserted.
        /// </summary>
        private IGraphicControl _transparencyFrame;

        /// <summary>
        /// The order of the create calls matters. _factory is stored first because
        /// createNorthEastCorner reads the field. createSoundLevel and createCameraButton must run
        /// before any layout, since topControl reads them. createAlertButton runs before
        /// createAlertPreview because the preview copies the alert button's tooltip title. A null
        /// factory is rejected by Guard before anything is built.
        /// </summary>
        public VideoChannelElementsView(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer, bool allowButtonMenuCamera, bool isFavoriteButtonVisible, bool isFavoriteButtonToggleOn)
            : base(skinId, renderer, factory.LayerFactory)
        {
            this._factory = Guard.ArgumentNotNull(factory, nameof(factory));
            ZOrder = -2;

            _layout = new SpringLayout();
            Layout = _layout;
            Style = new VideoChannelElementsStyle();

            // Runs first, so in Outside mode the five top-panel backgrounds are the earliest
            // children in Controls.
            createControlPanels(factory);
            createNorthEastCorner(factory);
            createHeatMapImage();
            createSomePTZControls(factory);
            createTransparencyFrame(factory);
            createAreaZoomView(factory);
            createSoundLevel(factory);
            createCameraButton(factory, allowButtonMenuCamera);
            createWaitingImage(factory);
            createAlertButton(factory);
            createFastSearchButton(factory);
            createClearCameraButton(factory);
            createAlertPreview(factory);
            createPerimeterNavigation(factory);
            createExportAreaEditor(factory);
            createFavoriteButton(factory, isFavoriteButtonVisible, isFavoriteButtonToggleOn);

            // EquipmentView is only created here; it joins Controls when AttachEquipmentView is
            // called.
            EquipmentView = factory.CreateEquipmentView();
            // The query view gets its own renderer from the factory and is added after every other
            // constructor-created child.
            QueryView = new ArchiveQueryView(factory.CreateGraphicControlRenderer(), factory);
            QueryView.VisibleChanged += queryView_VisibleChanged;
            Controls.Add(QueryView);

            // Layer is assigned after all children exist. Controls added later (equipment
            // container, equipment view, primitive editor, time picker) copy this Layer
            // explicitly.
            Layer = factory.LayerFactory.GetVideoElementsLayer();
            ClippingState = false;
        }

        /// <summary>
        /// Sums all heat-map arrays element by element into one array the length of the first
        /// entry, then renders it as a half-transparent bitmap. A null dictionary, an empty one
        /// (whose default pair has a null array) or a zero-length first array hides the image. For
        /// example, {1,2,3} and {4,0,1} give {5,2,4}; the maximum of 5 plus 2 gives 7, which is
        /// passed to CreateHeatMapBitmap along with the data.
        /// </summary>
        public void SetCurrentHeatMap(Dictionary<DateTime, int[]> heatMap)
        {
            var firstElement = heatMap?.FirstOrDefault();

            if (firstElement == null || (firstElement.Value.Value?.Length ?? 0) == 0)
            {
                _heatMapImage.IsVisible = false;
                return;
            }

            // Accumulator sized from the first entry; every later array is read at the same
            // indices.
            var neededHeatMap = new int[firstElement.Value.Value.Length]; //массив с данными
            foreach (var item in heatMap.Values)
            {
                for (int i = 0; i < neededHeatMap.Length; i++)
                {
                    neededHeatMap[i] += item[i];
                }
            }
            // Rendered at GlobalConsts.DEFAULT_VIEW_PORT_SIZE, whatever the current size of this
            // control.
            var bitmap = BitmapHelper.CreateHeatMapBitmap(GlobalConsts.DEFAULT_VIEW_PORT_SIZE, neededHeatMap, neededHeatMap.Max() + 2, transparency: 0.5);
            _heatMapImage.BackgroundImage = new Images.WidgetBitmap(bitmap);
            _heatMapImage.IsVisible = true;
        }

        /// <summary>
        /// Обновить размер и позицию тепловой карты при цифровом зуме.
        /// </summary>
        /// <param name="zoomedWindowPosition"></param>
        /// <param name="zoomedVideoSize"></param>
        public void UpdateHeatMapForDigitalZoom(Point zoomedWindowPosition, Size zoomedVideoSize)
        {
            // Does nothing while no heat map is shown, so constraints keep whatever
            // setLayoutConstraints or ResetHeatMapDigitalZoom last set.
            if (!_heatMapImage.IsVisible)
                return;

            // All four edges are measured from this control's left and top. For example, a zoomed
            // window at (-100, -50) with video size 800x600 spans x from -100 to 700 and y from
            // -50 to 550, so part of the image can sit outside the control.
            _layout.SetConstraint(Edge.Left, _heatMapImage, zoomedWindowPosition.X, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _heatMapImage, zoomedWindowPosition.Y, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _heatMapImage, zoomedWindowPosition.X + zoomedVideoSize.Width, Edge.Left, this);
            _layout.SetConstraint(Edge.Bottom, _heatMapImage, zoomedWindowPosition.Y + zoomedVideoSize.Height, Edge.Top, this);

            _heatMapImage.Invalidate();
        }

        /// <summary>
        /// Сбросить на исходные режимы при цифровом зуме.
        /// </summary>
        public void ResetHeatMapDigitalZoom()
        {
            // Restores the same heat-map constraints that setLayoutConstraints applies. The image
            // starts below the 20-pixel top panel in Outside mode and at the top in Inside mode.
            var offsetY = ButtonDockStyle == VideoFrameButtonDockStyle.Inside;

            _layout.SetConstraint(Edge.Left, _heatMapImage, 0, Edge.Left, _transparencyFrame);
            _layout.SetConstraint(Edge.Top, _heatMapImage, offsetY ? 0 : TOP_PANEL_HEIGHT, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _heatMapImage, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _heatMapImage, 0, Edge.Bottom, this);

            _heatMapImage.Invalidate();
        }


        /// <summary>
        /// Falls back to Outside when no UI options are available. Because the value is read fresh
        /// each time, a change in the options affects constraint methods but not the skins picked
        /// in the constructor.
        /// </summary>
        public VideoFrameButtonDockStyle ButtonDockStyle
        {
            get
            {
                return uiOptions?.VideoFrameButtonDock ?? VideoFrameButtonDockStyle.Outside;
            }
        }

        /// <summary>
        /// Plain flag with no logic in this class.
        /// </summary>
        public bool IsShowZoomedAreaEnabled { get; set; }

        /// <summary>
        /// Handlers are attached directly to ClearCameraButton.Click, so the sender they receive is
        /// the button, not this view.
        /// </summary>
        public event EventHandler ClearCameraRequested
        {
            add { ClearCameraButton.Click += value; }
            remove { ClearCameraButton.Click -= value; }
        }

        /// <summary>
        /// Forwarded to FavoriteButton.Click; the sender is the button.
        /// </summary>
        public event EventHandler FavoriteButtonClicked
        {
            add { FavoriteButton.Click += value; }
            remove { FavoriteButton.Click -= value; }
        }

        /// <summary>
        /// Raised by control_SkinApplied once for every subscribed child whose skin is applied, so
        /// subscribers can receive it several times.
        /// </summary>
        public event EventHandler ControlSkinAppliedCompleted;

        /// <summary>
        /// Forwarded straight to the alert button's own event.
        /// </summary>
        public event EventHandler SwitchToRollbackStateRequest
        {
            add { AlertButton.SwitchToRollbackStateRequest += value; }
            remove { AlertButton.SwitchToRollbackStateRequest -= value; }
        }

        public ISimpleButton CameraButton
        {
            get { return _cameraButton; }
        }

        /// <summary>
        /// Assigned once in the constructor; its visibility changes rebuild its constraints through
        /// queryView_VisibleChanged.
        /// </summary>
        public IArchiveQueryView QueryView { get; private set; }

        public IEquipmentView EquipmentView { get; private set; }
        public ISimpleButton BookmarkButton { get; private set; }
        public ISimpleButton ClearCameraButton { get; private set; }
        public ISoundLevel SoundLevel { get; private set; }
        public ISoundLevel AudioSourceLevel { get; private set; }
        /// <summary>
        /// Obtained with an "as" cast from the factory result, so it holds the concrete
        /// AnimatedImageBox type.
        /// </summary>
        public AnimatedImageBox AudioSourceLevelIndicator { get; private set; }

        public IDigitalAreaZoomView AreaZoomView { get; private set; }
        public ITimeBox TimeBox { get; private set; }
        public IServerTime ServerTime { get; private set; }
        public ITimePicker TimePicker { get; private set; }
        public IStreamQuality StreamQuality { get; private set; }

        public IAlertButton AlertButton { get; private set; }
        public IAlertPreview AlertPreview { get; private set; }

        public ISimpleButton FastSearchMaskButton { get; private set; }
        public ISimpleButton PerimeterNavigation { get; private set; }

        public IToggleButton VideoFramePtzControlsSwitcher { get; private set; }
        public IVideoFramePTZPosition VideoFramePtzPosition { get; private set; }
        public IDigitalOnScreenZoom DigitalZoom { get; private set; }
        /// <summary>
        /// Starts as a VideoChannelElementsStyle. Its offsets, colors and widths are read each time
        /// layout, text colors or the alert preview size are recomputed.
        /// </summary>
        public IVideoChannelElementsStyle Style { get; set; }

        public IToggleButton FavoriteButton { get; private set; }
        public IToggleButton FastSearchButton { get; private set; }

        public ISimpleButton ZoomInButton { get; private set; }

        public ISimpleButton ZoomOutButton { get; private set; }

        public ISimpleButton ImmersionButton { get; private set; }

        public ISimpleButton ExportStart { get; private set; }

        public IToggleButton ExportArea { get; private set; }

        public IToggleButton ExportMask { get; private set; }

        public IToggleButton ExportVisibly { get; private set; }

        public ISimpleButton ExportCancel { get; private set; }

        // Рамка выделения области экспорта.
        public IExportPrimitiveEditor ExportAreaEditor { get; private set; }

        /// <summary>
        /// These five are only created in Outside dock mode and stay null in Inside mode.
        /// </summary>
        public IImageBox TopPanelPlayBackground { get; private set; }
        public IImageBox TopPanelArmBackground { get; private set; }
        public IImageBox TopPanelDisarmBackground { get; private set; }
        public IImageBox TopPanelAlertBackground { get; private set; }
        public IImageBox TopPanelFreezeBackground { get; private set; }

        /// <summary>
        /// Applies every layout constraint first, then resizes the equipment container. The size
        /// step reads the container's location and AlertButton/AlertPreview bounds that the
        /// constraints position.
        /// </summary>
        protected override void OnSkinApplied()
        {
            setLayoutConstraints();
            setEquipmentMonitoringContainerSize();
            base.OnSkinApplied();
        }

        #region Equipment view
        /// <summary>
        /// Replaces any previous container: its LocationChanged handler, layout constraints and
        /// child entry are removed before the new one is installed. A null argument throws, but
        /// only after the old container has already been removed. The new one takes this view's
        /// Layer and is then anchored and sized.
        /// </summary>
        public void AddEquipmentMonitoringContainer(IGraphicControl equipmentMonitoringContainer)
        {
            if (_equipmentMonitoringContainer != null)
            {
                _equipmentMonitoringContainer.LocationChanged -= equipmentMonitoringContainer_LocationChanged;
                _layout.RemoveLayoutControl(_equipmentMonitoringContainer);
                Controls.Remove(_equipmentMonitoringContainer);
            }

            _equipmentMonitoringContainer = Guard.ArgumentNotNull(equipmentMonitoringContainer, nameof(equipmentMonitoringContainer));
            Controls.Add(_equipmentMonitoringContainer);
            _equipmentMonitoringContainer.Layer = Layer;
            _equipmentMonitoringContainer.LocationChanged += equipmentMonitoringContainer_LocationChanged;
            setEquipmentMonitoringContainerConstraints();
            setEquipmentMonitoringContainerSize();
        }

        /// <summary>
        /// Limits the container height so it ends EQUIPMENT_VIEW_OFFSET above the client bottom, or
        /// above the highest visible of AlertButton and AlertPreview. For example, with a client
        /// height of 600 and the container at y=100, the limit is 600-100-4=496. If the alert
        /// button top is at 400, it becomes 400-100-4=296; if the alert preview top is also at 350,
        /// the smaller top wins and it becomes 246.
        /// </summary>
        private void setEquipmentMonitoringContainerMaximumSize()
        {
            if (_equipmentMonitoringContainer == null)
                return;

            var newMaxHeight = ClientSize.Height - _equipmentMonitoringContainer.Location.Y - EQUIPMENT_VIEW_OFFSET;
            // If the container already starts below the usable area, the previous maximum size is
            // kept unchanged.
            if (newMaxHeight < 0)
                return;

            var availableArea = -1;

            if (AlertButton.IsVisible)
                availableArea = AlertButton.Bounds.Top;

            if (AlertPreview.IsVisible)
                availableArea = availableArea >= 0
                    ? Math.Min(availableArea, AlertPreview.Bounds.Top)
                    : AlertPreview.Bounds.Top;

            // The alert-based limit is used only when that top lies more than the offset below the
            // container; otherwise the client-bottom limit from above stays.
            if (availableArea > _equipmentMonitoringContainer.Location.Y + EQUIPMENT_VIEW_OFFSET)
                newMaxHeight = availableArea - _equipmentMonitoringContainer.Location.Y - EQUIPMENT_VIEW_OFFSET;

            _equipmentMonitoringContainer.MaximumSize = new Size(_equipmentMonitoringContainer.Width, newMaxHeight);
        }

        /// <summary>
        /// Resets the height to 0 and the width to the style value. The maximum size is then
        /// recomputed, so growth is bounded by the free space below topControl.
        /// </summary>
        private void setEquipmentMonitoringContainerSize()
        {
            if (_equipmentMonitoringContainer == null)
                return;

            _equipmentMonitoringContainer.Size = new Size(Style.EquipmentMonitoringContainerWidth, 0);
            setEquipmentMonitoringContainerMaximumSize();
        }

        private IGraphicControl _equipmentMonitoringContainer;

        /// <summary>
        /// Safe to call repeatedly; it does nothing once no container is held.
        /// </summary>
        public void ClearCommentContainer()
        {
            if (_commentContainer == null)
                return;

            _layout.RemoveLayoutControl(_commentContainer);
            Controls.Remove(_commentContainer);
            _commentContainer = null;
        }

        public void AddCommentContainer(IBookmarkPrimitiveEditor commentContainer) => addCommentContainer(commentContainer);

        // The comment chain's editor (the older generation of the bookmark editor) takes the same place.
        public void AddCommentContainer(Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.ICommentPrimitiveEditor commentContainer) => addCommentContainer(commentContainer);

        /// <summary>
        /// Reusing the current container is a no-op. Any other value first removes the old one, and
        /// a null argument only clears it. A new container is inserted directly after EquipmentView
        /// if that view is attached, otherwise after the transparency frame, and is stretched over
        /// the whole control.
        /// </summary>
        private void addCommentContainer(IWidget commentContainer)
        {
            if (_commentContainer == commentContainer)
                return;

            if (_commentContainer != null)
            {
                _layout.RemoveLayoutControl(_commentContainer);
                Controls.Remove(_commentContainer);
                _commentContainer = null;
            }

            if (commentContainer != null)
            {
                _commentContainer = commentContainer;

                // InsertAt uses the anchor's current index plus one, so the container always
                // follows that anchor in Controls regardless of how many children precede it.
                Controls.InsertAt(Controls.IndexOf(Controls.Contains(EquipmentView) ? EquipmentView : _transparencyFrame) + 1, _commentContainer);
                _layout.SetConstraint(Edge.Right, _commentContainer, 0, Edge.Right, this);
                _layout.SetConstraint(Edge.Left, _commentContainer, 0, Edge.Left, this);
                _layout.SetConstraint(Edge.Top, _commentContainer, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Bottom, _commentContainer, 0, Edge.Bottom, this);
            }
        }

        #endregion

        #region New Primitive editor
        /// <summary>
        /// Shared SkinApplied handler for the sound levels, area zoom view, time box, server time
        /// and alert button; it relays each notification as ControlSkinAppliedCompleted.
        /// </summary>
        private void control_SkinApplied(object sender, EventArgs e)
        {
            CallHelper.Call(this, ControlSkinAppliedCompleted);
        }

        /// <summary>
        /// The container moved, so the space left above the alert controls changed.
        /// </summary>
        private void equipmentMonitoringContainer_LocationChanged(object sender, EventArgs e)
        {
            setEquipmentMonitoringContainerMaximumSize();
        }

        /// <summary>
        /// Write-only. It first detaches any editor that has a parent. A null value just leaves no
        /// editor. When this view is visible, the new editor is inserted after EquipmentView or the
        /// transparency frame and constrained over the video frame. When the view is hidden, the
        /// editor is only stored and is neither added to Controls nor constrained here.
        /// </summary>
        public IPrimitiveView PrimitiveEditor
        {
            set
            {
                var parent = _primitiveEditor?.Parent;
                if (parent != null)
                {
                    parent.Controls.Remove(_primitiveEditor);
                    _primitiveEditor = null;
                }

                if (value == null)
                    return;

                // If the value is already a child, the setter returns here, before the field,
                // ZOrder and constraints below are updated.
                if (IsVisible)
                {
                    if (Controls.Contains(value))
                        return;

                    value.Layer = Layer;
                    Controls.InsertAt(Controls.IndexOf(Controls.Contains(EquipmentView) ? EquipmentView : _transparencyFrame) + 1, value);
                }

                _primitiveEditor = value;
                // ZOrder -1 matches the camera button's value set in createCameraButton.
                _primitiveEditor.ZOrder = -1;

                if (IsVisible)
                    setPrimitiveEditorConstraints();
            }
        }

        /// <summary>
        /// Idempotent. Constraints are set before insertion, and the view goes right after the
        /// transparency frame, ahead of anything previously inserted there.
        /// </summary>
        public void AttachEquipmentView()
        {
            if (Controls.Contains(EquipmentView))
                return;

            EquipmentView.Layer = Layer;
            setEquipmentViewConstraints();
            Controls.InsertAt(Controls.IndexOf(_transparencyFrame) + 1, EquipmentView);
        }

        /// <summary>
        /// Removes the view from Controls only; its layout constraints remain, and
        /// AttachEquipmentView sets them again anyway.
        /// </summary>
        public void DetachEquipmentView()
        {
            if (!Controls.Contains(EquipmentView))
                return;

            Controls.Remove(EquipmentView);
        }

        public void ActivateTransparencyFrame(bool activate)
        {
            _transparencyFrame.IsVisible = activate;
        }

        #endregion

        private IPrimitiveView _primitiveEditor;

        /// <summary>
        /// Asks every overlay that draws over the video (primitive editor, equipment view, either
        /// kind of comment editor, export area editor) to recompute its positions after the zoomed
        /// window changes. Each call is skipped when its target is absent.
        /// </summary>
        public void UpdateZoomedWindowBounds()
        {
            _primitiveEditor?.UpdateLocationsOfPrimitives();
            EquipmentView?.UpdateLocations();
            (_commentContainer as IBookmarkPrimitiveEditor)?.UpdateLocations();
            (_commentContainer as Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.ICommentPrimitiveEditor)?.UpdateLocations();
            ExportAreaEditor?.UpdateLocations();
        }

        public void UpdateAlertPreviewSize()
        {
            // При неопределенном соотношении возвращаем слой в исходные размеры
            float aspectRatio = AlertPreview.Frame.ActualVideoSourceSize.IsEmpty
                ? (4.0f / 3.0f)
                : VideoHelper.GetAspectRatio(AlertPreview.Frame.ActualVideoSourceSize);

            // Высчитываем размер без ограничений
            float winDx = (ClientSize.Width * (float)_alertPreviewSize);
            // For example, with a 1000x600 client and a fraction of 0.3, the unconstrained box is
            // 300x180, which CorrectVideoSize then fits to the video aspect ratio (4:3 when the
            // source size is still unknown).
            float winDy = (ClientSize.Height * (float)_alertPreviewSize);
            SizeF corrected = VideoHelper.CorrectVideoSize(winDx, winDy, aspectRatio);
            // An empty result leaves AlertPreview at its current size.
            if (corrected.IsEmpty)
                return;
            float localCorrectedWidth = corrected.Width;
            float localCorrectedHeight = corrected.Height;

            // Ограничиваем область просмотра экраном
            var height = ClientSize.Height - Math.Abs(Style.AlertPreviewOffsetY * 2);
            var width = ClientSize.Width - Math.Abs(Style.AlertPreviewOffsetX * 2);
            // The limits subtract the style offsets on both sides. For example, a 600-pixel client
            // height with AlertPreviewOffsetY 20 leaves 560. The clamped side takes that limit,
            // and the other side is scaled by the client's aspect ratio, not the video's: a height
            // of 560 in a 1000x600 client gives a width of about 933.
            if (height > 0 && localCorrectedHeight > height)
            {
                localCorrectedHeight = height;
                localCorrectedWidth = localCorrectedHeight * ((float)ClientSize.Width / ClientSize.Height);
            }
            // Runs after the height clamp, so a box that is still too wide is clamped again by
            // width. A limit of 0 or less disables that clamp.
            if (width > 0 && localCorrectedWidth > width)
            {
                localCorrectedWidth = width;
                localCorrectedHeight = localCorrectedWidth * ((float)ClientSize.Height / ClientSize.Width);
            }

            // Высчитываем конкретный размер в соответствии с видеомаской
            var localCorrected = VideoHelper.CorrectVideoSize(localCorrectedWidth, localCorrectedHeight, aspectRatio);
            // The final size is refitted to the video aspect ratio and truncated to whole pixels.
            AlertPreview.Size = new Size((int)localCorrected.Width, (int)localCorrected.Height);
        }

        /// <summary>
        /// Only forwards the flag; the alert button decides how it looks.
        /// </summary>
        public void UpdateAlertButtonAppearance(bool isRollbackVisible)
        {
            AlertButton.IsRollbackStateAvailable = isRollbackVisible;
        }

        /// <summary>
        /// Maps the channel status to a text color from Style, with DefaultTextColor for any other
        /// status. Only the camera button and the time box are recolored.
        /// </summary>
        public void SetButtonsTextColor(StatusBorder status)
        {
            Color color;

            switch (status)
            {
                case StatusBorder.ArmORU:
                    color = Style.ArmedTextColor;
                    break;
                case StatusBorder.DisArmORU:
                    color = Style.DisarmedTextColor;
                    break;
                case StatusBorder.Alert:
                    color = Style.AlertTextColor;
                    break;
                case StatusBorder.Archive:
                    color = Style.ArchiveTextColor;
                    break;
                case StatusBorder.Freeze:
                    color = Style.FreezeTextColor;
                    break;
                default:
                    color = Style.DefaultTextColor;
                    break;
            }

            setSimpleButtonTextColor(_cameraButton, color);
            setSimpleButtonTextColor(TimeBox, color);
        }

        /// <summary>
        /// Releases mouse capture on focus loss, so OnMouseMove stops trapping left drags that
        /// OnMouseDown started.
        /// </summary>
        protected override void OnLostFocus()
        {
            Capture = false;
            base.OnLostFocus();
        }

        /// <summary>
        /// Presses inside a visible digital zoom control are ignored completely: no capture and no
        /// base handling. Any other press captures the mouse and, while the PTZ switcher is hidden,
        /// marks the event as trapped before the base handler runs.
        /// </summary>
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            if (DigitalZoom.IsVisible && DigitalZoom.Bounds.Contains(e.Location))
                return;

            Capture = true;
            if (!VideoFramePtzControlsSwitcher.IsVisible)
                e.Trapped = true;

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            Capture = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// A left-button drag is trapped only while capture is held and the PTZ switcher is hidden,
        /// matching the condition in OnMouseDown.
        /// </summary>
        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Capture && !VideoFramePtzControlsSwitcher.IsVisible)
                e.Trapped = true;

            base.OnMouseMove(e);
        }

        /// <summary>
        /// While the PTZ switcher is checked, clicks and wheel events stop here and do not reach
        /// the base handlers.
        /// </summary>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            if (VideoFramePtzControlsSwitcher.IsChecked)
                return;

            base.OnMouseClick(e);
        }

        protected override void OnMouseWheel(ChainedMouseEventArgs e)
        {
            if (VideoFramePtzControlsSwitcher.IsChecked)
                return;

            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Disposes the equipment view even when it is detached, then removes this view's handlers
        /// from its children before the base dispose.
        /// </summary>
        public override void Dispose()
        {
            ((IDisposable)EquipmentView)?.Dispose();
            unsubscribeFromControls();
            base.Dispose();
        }

        /// <summary>
        /// Both size notifications recompute the alert preview size first, because the equipment
        /// container limit reads AlertPreview.Bounds.
        /// </summary>
        protected override void OnClientSizeChanged()
        {
            base.OnClientSizeChanged();
            UpdateAlertPreviewSize();
            setEquipmentMonitoringContainerMaximumSize();
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            UpdateAlertPreviewSize();
            setEquipmentMonitoringContainerMaximumSize();
        }

        /// <summary>
        /// Skips buttons that prefer their label style. Otherwise it sets the label color and, when
        /// a button style exists whose non-null label styles do not all already use the color,
        /// clones that style, recolors all four label states and assigns the clone. The style
        /// object the button held before is not modified. If every label style already matches, no
        /// clone is made.
        /// </summary>
        private void setSimpleButtonTextColor(ISimpleButton button, Color color)
        {
            if (button.PreferLabelStyle)
                return;

            button.SetLabelColor(color);
            if (button.SimpleButtonStyle == null)
                return;
            // Any() over the non-null styles: true as soon as one differs from the target color;
            // if all are null or match, nothing is cloned.
            if (getLabelStyles(button.SimpleButtonStyle).Any(s => s != null && s.FontParams.Color != color) == false)
                return;

            var buttonPressedStyle = button.SimpleButtonStyle.Clone();
            getLabelStyles(buttonPressedStyle).Where(s => s != null).ForEach(s => s.FontParams.Color = color);
            button.SimpleButtonStyle = buttonPressedStyle;
        }

        /// <summary>
        /// Always returns four entries in a fixed order (normal, disabled, hovered, pressed), any
        /// of which may be null.
        /// </summary>
        private ILabelStyle[] getLabelStyles(ISimpleButtonStyle buttonStyle)
        {
            return new[]
                {
                    buttonStyle.NormalLabelStyle,
                    buttonStyle.DisabledLabelStyle,
                    buttonStyle.HoveredLabelStyle,
                    buttonStyle.PressedLabelStyle
                };
        }

        #region Алерт

        /// <summary>
        /// The alert button's top bounds the equipment container height, so a move changes the
        /// limit.
        /// </summary>
        private void alertButton_LocationChanged(object sender, EventArgs e)
        {
            setEquipmentMonitoringContainerMaximumSize();
        }

        #endregion Алерт

        #region Реакции

        /// <summary>
        /// IsVisible here is this view's own visibility. The container limit is refreshed only
        /// while the view is shown, but the constraints are always rebuilt.
        /// </summary>
        private void alertButton_VisibleChanged(object sender, EventArgs e)
        {
            if (IsVisible)
                setEquipmentMonitoringContainerMaximumSize();

            setLayoutConstraints();
        }

        #endregion Реакции

        #region Layout

        /// <summary>
        /// Устанавливает свойства ограничительных элементов для установки размера и расположения панели оборудования
        /// </summary>
        private void setEquipmentMonitoringContainerConstraints()
        {
            // Clears old constraints, then places the container EQUIPMENT_VIEW_OFFSET below
            // topControl. Its left edge follows the right edge of DigitalZoom when the zoom
            // control is visible, so the two do not overlap; otherwise it follows the left edge of
            // the camera button.
            if (_equipmentMonitoringContainer == null)
                return;

            _layout.RemoveLayoutControl(_equipmentMonitoringContainer);

            var centerGraphicControl = !DigitalZoom.IsVisible ? (IGraphicControl)_cameraButton : DigitalZoom;
            var horizontalAlignment = DigitalZoom.IsVisible ? Edge.Right : Edge.Left;
            _layout.SetConstraint(Edge.Top, _equipmentMonitoringContainer, EQUIPMENT_VIEW_OFFSET, Edge.Bottom, topControl);
            _layout.SetConstraint(Edge.Left, _equipmentMonitoringContainer, 0, horizontalAlignment, centerGraphicControl);
            _equipmentMonitoringContainer.InvalidateLayout();
        }

        /// <summary>
        /// Stretches EquipmentView from topControl's bottom to the bottom-right corner. It is
        /// called again whenever a sound level toggles, because topControl changes.
        /// </summary>
        private void setEquipmentViewConstraints()
        {
            _layout.SetConstraint(Edge.Left, EquipmentView, _equipmentViewSpring, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, EquipmentView, 0, Edge.Bottom, topControl);
            _layout.SetConstraint(Edge.Right, EquipmentView, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, EquipmentView, 0, Edge.Bottom, this);
        }


        /// <summary>
        /// Central constraint pass, run on skin application and whenever the alert button's
        /// visibility changes. offsetY is true for Inside docking: layers then start at the top,
        /// while in Outside mode they start below the 20-pixel top panel.
        /// </summary>
        private void setLayoutConstraints()
        {
            var offsetY = ButtonDockStyle == VideoFrameButtonDockStyle.Inside;

            _layout.SetConstraint(Edge.Left, AlertButton, Style.AlertButtonOffsetX, Edge.Left, this);
            _layout.SetConstraint(Edge.Bottom, AlertButton, AlertButtonSpringY, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Left, AreaZoomView, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, AreaZoomView, offsetY ? 0 : TOP_PANEL_HEIGHT, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, AreaZoomView, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, AreaZoomView, 0, Edge.Bottom, this);

            setEquipmentViewConstraints();

            _layout.SetConstraint(Edge.Top, _transparencyFrame, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _transparencyFrame, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _transparencyFrame, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _transparencyFrame, 0, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Left, _heatMapImage, 0, Edge.Left, _transparencyFrame);
            _layout.SetConstraint(Edge.Top, _heatMapImage, offsetY ? 0 : TOP_PANEL_HEIGHT, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _heatMapImage, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _heatMapImage, 0, Edge.Bottom, this);

            // Inside docking insets the camera button by OnscreenMarginNorth and
            // OnscreenMarginWest (5 and 5). Outside docking puts it at the top-left corner of the
            // top panel.
            _layout.SetConstraint(Edge.Top, _cameraButton, offsetY ? OnscreenMarginNorth : 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _cameraButton, offsetY ? OnscreenMarginWest : 0, Edge.Left, this);

            // Inside: the favorite button is centered on the camera button, 3 pixels to its right.
            // Outside: its center is 10 pixels below the top, about the middle of the 20-pixel top
            // panel, and it touches the camera button's right edge.
            if (offsetY)
            {
                _layout.SetConstraint(Edge.VerticalCenter, FavoriteButton, 0, Edge.VerticalCenter, _cameraButton);
                _layout.SetConstraint(Edge.Left, FavoriteButton, OnscreenControlsSpace, Edge.Right, _cameraButton);
            }
            else
            {
                _layout.SetConstraint(Edge.VerticalCenter, FavoriteButton, 10, Edge.Top, this);
                _layout.SetConstraint(Edge.Left, FavoriteButton, 0, Edge.Right, _cameraButton);
            }

            // The waiting image is offset from the camera button's left edge and vertical center
            // by the style margin.
            _layout.SetConstraint(Edge.Left, _waitingImage, Style.WaitingImageMargin.Left, Edge.Left, _cameraButton);
            _layout.SetConstraint(Edge.VerticalCenter, _waitingImage, Style.WaitingImageMargin.Top, Edge.VerticalCenter, _cameraButton);

            // Runs after the camera button is placed because the level stack hangs from it.
            setConstraintsToLevers();

            setNorthEastCornerConstraints();

            setPTZDigitalZoomConstraints();
            setQueryViewConstraints();

            _layout.SetConstraint(Edge.Left, AlertPreview, Style.AlertPreviewOffsetX, Edge.Left, this);
            _layout.SetConstraint(Edge.Bottom, AlertPreview, AlertPreviewSpringY, Edge.Bottom, this);

            // The perimeter navigation button's bottom sits 4 pixels above the alert button's top,
            // so it moves with the alert button.
            _layout.SetConstraint(Edge.Bottom, PerimeterNavigation, 4, Edge.Top, AlertButton); 
        }

        /// <summary>
        /// Rebuilds the left stack under the camera button. Constraints for all three level
        /// controls are removed first, so hidden ones keep none. SoundLevel goes 5 pixels under the
        /// camera button (1 pixel right). AudioSourceLevel and its indicator go 10 pixels under
        /// whichever of SoundLevel or the camera button is last visible.
        /// </summary>
        private void setConstraintsToLevers()
        {
            _layout.RemoveLayoutControl(SoundLevel);
            _layout.RemoveLayoutControl(AudioSourceLevel);
            _layout.RemoveLayoutControl(AudioSourceLevelIndicator);

            // For example, with SoundLevel hidden, toControl stays the camera button and
            // AudioSourceLevel sits directly 10 pixels beneath it.
            IGraphicControl toControl = _cameraButton;

            if (SoundLevel.IsVisible)
            {
                _layout.SetConstraint(Edge.Left, SoundLevel, 1, Edge.Left, _cameraButton);
                _layout.SetConstraint(Edge.Top, SoundLevel, 5, Edge.Bottom, _cameraButton);

                toControl = SoundLevel;
            }

            if (AudioSourceLevel.IsVisible)
            {
                _layout.SetConstraint(Edge.Left, AudioSourceLevel, 0, Edge.Left, toControl);
                _layout.SetConstraint(Edge.Top, AudioSourceLevel, 10, Edge.Bottom, toControl);
                _layout.SetConstraint(Edge.Left, AudioSourceLevelIndicator, 0, Edge.Left, toControl);
                _layout.SetConstraint(Edge.Top, AudioSourceLevelIndicator, 10, Edge.Bottom, toControl);
            }

            // The equipment container is re-anchored because topControl may have changed.
            setEquipmentMonitoringContainerConstraints();
        }

        /// <summary>
        /// DigitalZoom is vertically centered, EQUIPMENT_VIEW_OFFSET pixels from the left edge.
        /// </summary>
        private void setPTZDigitalZoomConstraints()
        {
            _layout.SetConstraint(Edge.VerticalCenter, DigitalZoom, 0, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.Left, DigitalZoom, EQUIPMENT_VIEW_OFFSET, Edge.Left, this);
        }

        /// <summary>
        /// Rebuilt from scratch each time. The query view starts to the right of the alert preview
        /// when it is visible, otherwise to the right of the alert button, and reaches 1 pixel
        /// short of this control's right edge.
        /// </summary>
        private void setQueryViewConstraints()
        {
            _layout.RemoveLayoutControl(QueryView);
            if (AlertPreview.IsVisible)
                _layout.SetConstraint(Edge.Left, QueryView, Style.AlertPreviewOffsetX, Edge.Right, AlertPreview);
            else
                _layout.SetConstraint(Edge.Left, QueryView, Style.AlertButtonOffsetX, Edge.Right, AlertButton);
            _layout.SetConstraint(Edge.Right, QueryView, -1, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, QueryView, QueryViewSpringY, Edge.Bottom, this);
        }

        /// <summary>
        /// Only applies when the parent is an IVideoChannelView. The editor's top-left follows the
        /// parent's video frame location at the time of the call, and the editor extends to this
        /// control's bottom-right.
        /// </summary>
        private void setPrimitiveEditorConstraints()
        {
            if (!(Parent is IVideoChannelView parentView))
                return;

            var videoFrame = parentView.VideoFrame;

            _layout.RemoveLayoutControl(_primitiveEditor);
            _layout.SetConstraint(Edge.Left, _primitiveEditor, videoFrame.Location.X, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _primitiveEditor, videoFrame.Location.Y, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _primitiveEditor, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _primitiveEditor, 0, Edge.Bottom, this);
        }

        /// <summary>
        /// The clear button's visibility changes how the north-east corner is anchored.
        /// </summary>
        private void ClearCameraButton_VisibleChanged(object sender, EventArgs e)
        {
            UpdateNorthEastCornerConstraints();
        }
        #endregion Layout

        /// <summary>
        /// The query view's visibility, and the alert preview's size and visibility, all affect
        /// where the query view starts, so each of them triggers a rebuild.
        /// </summary>
        private void queryView_VisibleChanged(object sender, EventArgs e)
        {
            setQueryViewConstraints();
        }

        private void alertPreview_SizeChanged(object sender, EventArgs e)
        {
            setQueryViewConstraints();
        }

        private void alertPreview_VisibleChanged(object sender, EventArgs e)
        {
            setQueryViewConstraints();
        }

        #region Unsubscribe from controls
        /// <summary>
        /// Removes the handlers added in the create methods and the constructor, plus the equipment
        /// container's handler when one is attached.
        /// </summary>
        private void unsubscribeFromControls()
        {
            SoundLevel.SkinApplied -= control_SkinApplied;
            SoundLevel.VisibleChanged -= level_VisibleChanged;
            AudioSourceLevel.SkinApplied -= control_SkinApplied;
            AudioSourceLevel.VisibleChanged -= level_VisibleChanged;
            AreaZoomView.SkinApplied -= control_SkinApplied;
            TimeBox.SkinApplied -= control_SkinApplied;
            AlertButton.SkinApplied -= control_SkinApplied;
            AlertButton.VisibleChanged -= alertButton_VisibleChanged;
            AlertButton.LocationChanged -= alertButton_LocationChanged;
            AlertPreview.VisibleChanged -= alertPreview_VisibleChanged;
            AlertPreview.SizeChanged -= alertPreview_SizeChanged;
            QueryView.VisibleChanged -= queryView_VisibleChanged;
            DigitalZoom.VisibleChanged -= digitalZoom_VisibleChanged;
            ClearCameraButton.VisibleChanged -= ClearCameraButton_VisibleChanged;
            if(_equipmentMonitoringContainer != null)
                _equipmentMonitoringContainer.LocationChanged -= equipmentMonitoringContainer_LocationChanged;
        }
        #endregion Unsubscribe From Controls

        #region Управляющие элементы
        /// <summary>
        /// Factory kept for controls created after construction (time picker) and used by
        /// createNorthEastCorner.
        /// </summary>
        private readonly IUIControlsFactory _factory;
        private IVerticalWidget _northEastCornerOnScreenArea;
        private IHorizontalWidget _northEastCornerTimeBoxRow;
        private IVerticalWidget _northEastCornerVerticalColumn;
        private IVerticalWidget _northEastCornerExportVerticalColumn;
        private IWidget _commentContainer;
        private IImageBox _waitingImage;

        /// <summary>
        /// Outside dock only. It creates five top-panel backgrounds that all cover the same strip,
        /// from the top edge to TOP_PANEL_HEIGHT below it, across the full width.
        /// </summary>
        private void createControlPanels(IUIControlsFactory factory)
        {
            if (ButtonDockStyle == VideoFrameButtonDockStyle.Inside)
                return;

            TopPanelPlayBackground = factory.CreateImageBox(TOP_PANEL_PLAY_SKIN_ID);
            TopPanelArmBackground = factory.CreateImageBox(TOP_PANEL_ARM_SKIN_ID);
            TopPanelDisarmBackground = factory.CreateImageBox(TOP_PANEL_DISARM_SKIN_ID);
            TopPanelAlertBackground = factory.CreateImageBox(TOP_PANEL_ALERT_SKIN_ID);
            TopPanelFreezeBackground = factory.CreateImageBox(TOP_PANEL_FREEZE_SKIN_ID);

            // Установка привязок управляющих элементов
            new[] { TopPanelPlayBackground, TopPanelArmBackground, TopPanelDisarmBackground, TopPanelAlertBackground, TopPanelFreezeBackground }
                .ForEach(topBackground =>
                {
                    // Added in array order, so the later backgrounds follow the earlier ones in
                    // Controls.
                    Controls.Add(topBackground);
                    _layout.SetConstraint(Edge.Top, topBackground, 0, Edge.Top, this);
                    _layout.SetConstraint(Edge.Bottom, topBackground, TOP_PANEL_HEIGHT, Edge.Top, this);
                    _layout.SetConstraint(Edge.Left, topBackground, 0, Edge.Left, this);
                    _layout.SetConstraint(Edge.Right, topBackground, 0, Edge.Right, this);
                });
        }

        /// <summary>
        /// Created hidden, with its VisibleChanged handler attached after IsVisible is set, so this
        /// initial assignment does not re-run the corner layout.
        /// </summary>
        private void createClearCameraButton(IUIControlsFactory factory)
        {
            ClearCameraButton = factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            ClearCameraButton.ZOrder = 3;
            ClearCameraButton.ToolTipInfo.Title = StringResources.Global_RemoveButtonCaption;
            ClearCameraButton.IsVisible = false;
            ClearCameraButton.VisibleChanged += ClearCameraButton_VisibleChanged;
            Controls.Add(ClearCameraButton);
            var isInSideDock = ButtonDockStyle == VideoFrameButtonDockStyle.Inside;
            // Inside docking insets it 8 pixels from the top and right. Outside docking puts it at
            // the top, 4 pixels from the right.
            _layout.SetConstraint(Edge.Top, ClearCameraButton, isInSideDock ? 8 : 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, ClearCameraButton, isInSideDock ? -8 : -4, Edge.Right, this);
        }

        private void createCameraButton(IUIControlsFactory factory, bool allowButtonMenuCamera)
        {
            var inSideDock = ButtonDockStyle == VideoFrameButtonDockStyle.Inside;
            var noMenu = !allowButtonMenuCamera;
            // Four skins: the dock style picks Inside versus top-panel skins, and
            // allowButtonMenuCamera picks the menu versus no-menu variant.
            _cameraButton = factory.CreateCompositeBackgroundButton(inSideDock ? noMenu ? CAMERA_NO_MENU_BUTTON_SKIN_ID : CAMERA_BUTTON_SKIN_ID : noMenu ? TOP_PANEL_CAMERA_NO_MENU_BUTTON_SKIN_ID : TOP_PANEL_CAMERA_BUTTON_SKIN_ID);
            _cameraButton.ZOrder = -1;
            _cameraButton.AutoSize = true;
            // Without a menu the camera button is read-only.
            _cameraButton.IsReadOnly = noMenu;
            Controls.Add(_cameraButton);
        }

        /// <summary>
        /// Created hidden and disabled, then moved to the front of Controls. It is placed relative
        /// to the camera button by setLayoutConstraints.
        /// </summary>
        private void createWaitingImage(IUIControlsFactory factory)
        {
            _waitingImage = factory.CreateAnimatedImageBox("{577D901A-BD74-4241-820A-D0B4A8E48968}");
            _waitingImage.IsEnabled = false;
            _waitingImage.IsVisible = false;
            Controls.Add(_waitingImage);
            Controls.BringToFront(_waitingImage);
        }

        /// <summary>
        /// Reads the preview size as a percentage from IConfigurationStorage; a missing storage
        /// throws. For example, 45 gives 0.45, while 0, a negative value or 150 falls back to 0.3.
        /// The zoom limit and multiplier from the same storage go to the factory.
        /// </summary>
        private void createAlertPreview(IUIControlsFactory factory)
        {
            var configurationStorage = Guard.ArgumentNotNull(ServiceLocator.GetInstance<DRAREREX.Framework.UI.Utility.IConfigurationStorage>(), "configurationStorage");
            _alertPreviewSize = configurationStorage.AlertPreviewSize > 0 && configurationStorage.AlertPreviewSize <= 100
                ? configurationStorage.AlertPreviewSize / 100.0
                : DEFAULT_ALERT_PREVIEW_SIZE;
            AlertPreview = factory.CreateAlertPreview("{5AD36AFD-24C2-45c7-B1DD-B799896C74F4}", "{4F7EBE1A-F2AF-4698-8744-E826A2810B0F}", configurationStorage.MaxAlertPreviewWindowZoom, configurationStorage.MultiplierAlertPreviewWindowZoom);
            AlertPreview.VisibleChanged += alertPreview_VisibleChanged;
            AlertPreview.SizeChanged += alertPreview_SizeChanged;
            // Requires AlertButton to exist already, which the constructor order guarantees.
            AlertPreview.Frame.ToolTipInfo.Title = AlertButton.AnimatedStateToolTipInfoTitle;
            Controls.Add(AlertPreview);
        }

        /// <summary>
        /// Created without the factory, hidden, and constrained later by setLayoutConstraints.
        /// </summary>
        private void createHeatMapImage()
        {
            _heatMapImage = new UniversalWidget();
            _heatMapImage.IsVisible = false;
            Controls.Add(_heatMapImage);
        }

        /// <summary>
        /// Hidden and disabled until ActivateTransparencyFrame shows it.
        /// </summary>
        private void createTransparencyFrame(IUIControlsFactory factory)
        {
            _transparencyFrame = factory.CreateTransparencyGraphicControl("{164D577D-B38D-4EED-A5AA-3089D8848EB4}");
            _transparencyFrame.IsEnabled = false;
            _transparencyFrame.IsVisible = false;
            Controls.Add(_transparencyFrame);
        }

        /// <summary>
        /// Both levels share one skin and differ in the tooltip and mute-button skin. Both start
        /// hidden and share the visibility handler that rebuilds the left stack.
        /// </summary>
        private void createSoundLevel(IUIControlsFactory factory)
        {
            SoundLevel = factory.CreateSoundLevel(SOUND_LEVEL_SKIN_ID, StringResources.SoundLevel_MuteButton_ToolTipTitle, SOUND_LEVEL_MUTE_BUTTON_SKIN_ID);
            SoundLevel.IsVisible = false;
            SoundLevel.SkinApplied += control_SkinApplied;
            SoundLevel.VisibleChanged += level_VisibleChanged;
            Controls.Add(SoundLevel);

            AudioSourceLevel = factory.CreateSoundLevel(SOUND_LEVEL_SKIN_ID, StringResources.MicrophoneLevel_MuteButton_ToolTipTitle, SOUND_LEVEL_MICROPHONE_BUTTON_SKIN_ID);
            AudioSourceLevel.IsVisible = false;
            AudioSourceLevel.SkinApplied += control_SkinApplied;
            AudioSourceLevel.VisibleChanged += level_VisibleChanged;
            Controls.Add(AudioSourceLevel);

            // The indicator never animates here, and its visibility is tied to AudioSourceLevel in
            // level_VisibleChanged.
            AudioSourceLevelIndicator = factory.CreateAnimatedImageBox(SOUND_LEVEL_MICROPHONE_INDICATOR_SKIN_ID) as AnimatedImageBox;
            AudioSourceLevelIndicator.IsVisible = false;
            AudioSourceLevelIndicator.IsAnimationDisabled = true;
            Controls.Add(AudioSourceLevelIndicator);
        }

        /// <summary>
        /// Equipment view constraints are rebuilt before the level stack because topControl has
        /// changed.
        /// </summary>
        private void level_VisibleChanged(object sender, EventArgs e)
        {
            setEquipmentViewConstraints();
            setConstraintsToLevers();
            AudioSourceLevelIndicator.IsVisible = AudioSourceLevel.IsVisible;
        }

        /// <summary>
        /// Disabled at creation; it still relays SkinApplied.
        /// </summary>
        private void createAreaZoomView(IUIControlsFactory factory)
        {
            AreaZoomView = factory.CreateDigitalAreaZoomView(AREA_ZOOM_VIEW_SKIN_ID);
            AreaZoomView.IsEnabled = false;
            Controls.Add(AreaZoomView);
            AreaZoomView.SkinApplied += control_SkinApplied;
        }

        /// <summary>
        /// Subscribes to visibility and location so the constraints and the equipment container
        /// limit follow the alert button. It starts without animation and not disabled.
        /// </summary>
        private void createAlertButton(IUIControlsFactory factory)
        {
            AlertButton = factory.CreateAlertButton(ALERT_ANIMATED_BUTTON_SKIN_ID, ALERT_ANIMATED_IMAGE_BOX_SKIN_ID);
            AlertButton.AnimatedStateToolTipInfoTitle = StringResources.VideoChannelElements_AlertButton_ToolTipTitle;
            AlertButton.DisabledStateToolTipInfoTitle = StringResources.VideoChannelElements_AlertButton_ProcessedByAnotherUser_ToolTipTitle;
            AlertButton.SimpleStateToolTipInfoTitle = StringResources.VideoChannelElements_AlertButton_Record_ToolTipTitle;
            AlertButton.IsFocusable = false;
            AlertButton.SkinApplied += control_SkinApplied;
            AlertButton.VisibleChanged += alertButton_VisibleChanged;
            AlertButton.LocationChanged += alertButton_LocationChanged;
            AlertButton.IsAnimation = false;
            AlertButton.IsDisabled = false;
            Controls.Add(AlertButton);
        }

        /// <summary>
        /// Inserted at index 0, ahead of every child added before it, and hidden until shown
        /// elsewhere.
        /// </summary>
        private void createFastSearchButton(IUIControlsFactory factory)
        {
            FastSearchMaskButton = factory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            FastSearchMaskButton.Text = StringResources.Global_Search;
            FastSearchMaskButton.ToolTipInfo.Title = StringResources.Global_ArchiveSearch_Title;
            FastSearchMaskButton.ToolTipInfo.Text = StringResources.Global_ArchiveSearch_Text;
            FastSearchMaskButton.Padding = new Padding(5, 0, 5, 0);
            FastSearchMaskButton.IsVisible = false;
            Controls.InsertAt(0, FastSearchMaskButton);
        }

        /// <summary>
        /// Hidden until shown elsewhere; it is positioned above the alert button in
        /// setLayoutConstraints.
        /// </summary>
        private void createPerimeterNavigation(IUIControlsFactory factory)
        {
            PerimeterNavigation = factory.CreateSimpleButton(PERIMETER_NAVIGATION_SKIN_ID);
            PerimeterNavigation.ToolTipInfo.Title = StringResources.VideoChannelElements_PerimeterNavigation_ToolTipTitle;
            Controls.Add(PerimeterNavigation);
            PerimeterNavigation.IsVisible = false;
        }

        /// <summary>
        /// The skin depends on the dock style; visibility and toggle state come from the
        /// constructor arguments.
        /// </summary>
        private void createFavoriteButton(IUIControlsFactory factory, bool visible, bool toggle)
        {
            FavoriteButton = factory.CreateSimpleToggleButton(ButtonDockStyle == VideoFrameButtonDockStyle.Inside ? "{2DBAB771-BB16-4215-8CEF-E1C952C7F7B7}" : "{57590E92-0E54-4E44-8D28-E97B7B7362F3}");
            FavoriteButton.IsVisible = visible;
            FavoriteButton.IsToggleOn = toggle;
            FavoriteButton.ToolTipInfo.Title = StringResources.Camera_MarkUnmark;
            Controls.Add(FavoriteButton);
        }

        /// <summary>
        /// Hidden and not focusable at creation; UpdateZoomedWindowBounds refreshes its locations.
        /// </summary>
        private void createExportAreaEditor(IUIControlsFactory factory)
        {
            ExportAreaEditor = factory.CreateExportPrimitiveEditor(PRIMITIVE_EDITOR_SKIN_ID);
            ExportAreaEditor.IsFocusable = false;
            ExportAreaEditor.IsVisible = false;
            Controls.Add(ExportAreaEditor);
        }

        /// <summary>
        /// The PTZ position control starts hidden and disabled. DigitalZoom starts hidden, and its
        /// visibility changes re-anchor the equipment container beside it.
        /// </summary>
        private void createSomePTZControls(IUIControlsFactory factory)
        {
            VideoFramePtzPosition = factory.CreateVideoFramePTZPositionControl(VIDEO_FRAME_PTZ_POSITION_SKIN_ID);
            VideoFramePtzPosition.IsVisible = false;
            VideoFramePtzPosition.IsEnabled = false;
            Controls.Add(VideoFramePtzPosition);

            DigitalZoom = factory.CreateDigitalOnScreenZoomControl();
            DigitalZoom.IsVisible = false;
            DigitalZoom.VisibleChanged += digitalZoom_VisibleChanged;
            Controls.Add(DigitalZoom);
        }

        private void digitalZoom_VisibleChanged(object sender, EventArgs e)
        {
            setEquipmentMonitoringContainerConstraints();
        }

        /// <summary>
        /// For example, 5 in Inside mode and 5+22=27 in Outside mode, so on-screen controls clear
        /// the top panel.
        /// </summary>
        private int OnscreenMarginNorth => HORIZONTAL_MARGIN + (ButtonDockStyle == VideoFrameButtonDockStyle.Inside ? 0 : ONSCREEN_OFFSET_CAUSED_BY_TOP_PANEL);
        private int OnscreenMarginEast => -HORIZONTAL_MARGIN;
        private int OnscreenMarginWest => HORIZONTAL_MARGIN;
        private int OnscreenControlsSpace => 3;

        /// <summary>
        /// Creates the time, PTZ, search, zoom, immersion and export controls and groups them into
        /// nested widgets. Inside: the five-control row goes in the on-screen column, and a
        /// separate column holds immersion, zoom in and zoom out. Outside: the eight-control row is
        /// added to Controls directly and pinned to the top-right corner, and the immersion/zoom
        /// column stays empty. The export column and server time are placed in the on-screen column
        /// in both modes.
        /// </summary>
        private void createNorthEastCorner(IUIControlsFactory factory)
        {
            var inSideDock = ButtonDockStyle == VideoFrameButtonDockStyle.Inside;
            BookmarkButton = factory.CreateSimpleButton(inSideDock ? BOOKMARK_BUTTON_SKIN_ID : TOP_PANEL_BOOKMARK_BUTTON_SKIN_ID, "BookmarkButton");
            BookmarkButton.ToolTipInfo.Title = StringResources.TimelinePanel_BookmarkButton_Text;
            BookmarkButton.IsVisible = false;

            TimeBox = factory.CreateTimeBox(inSideDock ? TIME_BOX_SKIN_ID : TOP_PANEL_TIME_BOX_SKIN_ID);
            TimeBox.Name = TIME_BOX_NAME;
            TimeBox.SkinApplied += control_SkinApplied;
            // The width of 1 is a starting value. The height is 23 inside and 22 outside, matching
            // the top-panel offset.
            TimeBox.Size = new Size(1, inSideDock ? TIME_BOX_HEIGHT : ONSCREEN_OFFSET_CAUSED_BY_TOP_PANEL);

            VideoFramePtzControlsSwitcher = factory.CreateSimpleToggleButton(inSideDock ? VIDEO_FRAME_PTZ_SWITCHER_SKIN_ID : TOP_PANEL_VIDEO_FRAME_PTZ_SWITCHER_SKIN_ID);
            VideoFramePtzControlsSwitcher.AutoSize = true;
            VideoFramePtzControlsSwitcher.IsVisible = false;
            VideoFramePtzControlsSwitcher.IsEnabled = false;
            VideoFramePtzControlsSwitcher.ToolTipInfo.Title = StringResources.VideoFrame_PTZControlsSwitcher_ToolTipTitle;

            FastSearchButton = factory.CreateSimpleToggleButton(inSideDock ? FAST_SEARCH_BUTTON_SKIN_ID : TOP_PANEL_FAST_SEARCH_BUTTON_SKIN_ID);
            FastSearchButton.AutoSize = true;
            FastSearchButton.IsVisible = false;
            FastSearchButton.ToolTipInfo.Title = StringResources.VideoFrame_FastSearch_ToolTipTitle;

            ZoomInButton = factory.CreateSimpleButton(inSideDock ? INSIDE_ZOOM_IN_BUTTON_SKIN_ID : TOP_PANEL_ZOOM_IN_BUTTON_SKIN_ID, "ZoomIn");
            ZoomInButton.ToolTipInfo.Title = StringResources.ZoomInButton_ToolTipTitle;
            ZoomInButton.AutoSize = true;
            ZoomInButton.IsVisible = false;

            ZoomOutButton = factory.CreateSimpleButton(inSideDock ? INSIDE_ZOOM_OUT_BUTTON_SKIN_ID : TOP_PANEL_ZOOM_OUT_BUTTON_SKIN_ID, "ZoomOut");
            ZoomOutButton.ToolTipInfo.Title = StringResources.ZoomOutButton_ToolTipTitle;
            ZoomOutButton.AutoSize = true;
            ZoomOutButton.IsVisible = false;

            ImmersionButton = factory.CreateSimpleButton(inSideDock ? INSIDE_IMMERSION_BUTTON_SKIN_ID : TOP_PANEL_IMMERSION_BUTTON_SKIN_ID, "SwitchOnImmersion");
            ImmersionButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_ImmersionButton_ToolTipTitle;
            ImmersionButton.AutoSize = true;
            ImmersionButton.IsVisible = false;

            ServerTime = factory.CreateServerTime(SERVER_TIME_SKIN_ID);
            ServerTime.Name = SERVER_TIME_NAME;
            ServerTime.SkinApplied += control_SkinApplied;
            ServerTime.Size = new Size(1, TIME_BOX_HEIGHT);

            ExportStart = factory.CreateSimpleButton(inSideDock ? INSIDE_EXPORT_BUTTON_SKIN_ID : TOP_PANEL_EXPORT_BUTTON_SKIN_ID, "ExportStart");
            ExportStart.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_ExportButton_ToolTipTitle;
            ExportStart.AutoSize = true;
            ExportStart.IsVisible = false;

            // Кнопки экспортного окна (в адаптированном под тач стиле).
            ExportMask = factory.CreateSimpleToggleButton(VIDEO_FRAME_EXPORT_MASK_SKIN_ID);
            ExportMask.ToolTipInfo.Title = StringResources.ExportNotesDialog_PrivacyMask_Title;
            ExportMask.AutoSize = true;
            ExportMask.IsVisible = false;

            ExportArea = factory.CreateSimpleToggleButton(VIDEO_FRAME_EXPORT_AREA_SKIN_ID);
            ExportArea.ToolTipInfo.Title = StringResources.ExportNotesDialog_FrameAreaToExport_Title;
            ExportArea.AutoSize = true;
            ExportArea.IsVisible = false;

            ExportVisibly = factory.CreateSimpleToggleButton(VIDEO_FRAME_EXPORT_VISIBLY_SKIN_ID);
            ExportVisibly.ToolTipInfo.Title = StringResources.ExportNotesDialog_UnmaskObjects_Title;
            ExportVisibly.AutoSize = true;
            ExportVisibly.IsVisible = false;

            // Uses the same skin id as ClearCameraButton.
            ExportCancel = factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}", "ExportCancel");
            ExportCancel.ToolTipInfo.Title = StringResources.Timeline_DeselectRangeButton_ToolTip;
            ExportCancel.AutoSize = true;
            ExportCancel.IsVisible = false;

            StreamQuality = factory.CreateStreamQuality();

            // Every group uses a 3-pixel gap between its children.
            _northEastCornerOnScreenArea = _factory.CreateVerticalWidget(OnscreenControlsSpace, "_northEastCornerOnScreenArea");
            _northEastCornerTimeBoxRow = _factory.CreateHorizontalWidget(OnscreenControlsSpace, "_northEastCornerTimeBoxRow");
            _northEastCornerVerticalColumn = _factory.CreateVerticalWidget(OnscreenControlsSpace, "_northEastCornerVerticalColumn");
            _northEastCornerExportVerticalColumn = _factory.CreateVerticalWidget(OnscreenControlsSpace, "_northEastCornerExportVerticalColumn");
            // In Inside mode the export column gets a 5-pixel top padding.
            _northEastCornerExportVerticalColumn.Padding = new Padding(0, inSideDock ? 5 : 0, 0, 0);
            _northEastCornerOnScreenArea.OrthogonalInnerAligment = Edge.Right;
            _northEastCornerTimeBoxRow.InnerAnchorAlongMainDirection = Edge.Right;

            // In Inside mode the time box row is the on-screen column's first child, which is why
            // ShowTimePicker inserts at index 1 there.
            if (inSideDock)
            {
                _northEastCornerTimeBoxRow.AddChildCollection(insideNorthEastCornerControls);
                _northEastCornerVerticalColumn.AddNextChild(ImmersionButton);
                _northEastCornerVerticalColumn.AddNextChild(ZoomInButton);
                _northEastCornerVerticalColumn.AddNextChild(ZoomOutButton);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportMask);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportArea);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportVisibly);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportCancel);
                _northEastCornerOnScreenArea.AddNextChild(_northEastCornerTimeBoxRow);
            }
            else
            {
                // Outside: the row's children are top-aligned within the top panel.
                _northEastCornerTimeBoxRow.OrthogonalInnerAligment = Edge.Top;
                _northEastCornerTimeBoxRow.AddChildCollection(outsideNorthEastCornerControls);

                _northEastCornerExportVerticalColumn.AddNextChild(ExportMask);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportArea);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportVisibly);
                _northEastCornerExportVerticalColumn.AddNextChild(ExportCancel);
                Controls.Add(_northEastCornerTimeBoxRow);
            }

            // Column order: time box row (Inside only), server time, immersion/zoom column, export
            // column.
            _northEastCornerOnScreenArea.AddNextChild(ServerTime);
            _northEastCornerOnScreenArea.AddNextChild(_northEastCornerVerticalColumn);
            _northEastCornerOnScreenArea.AddNextChild(_northEastCornerExportVerticalColumn);
            Controls.Add(_northEastCornerOnScreenArea);

            // StreamQuality is added last; UpdateNorthEastCornerConstraints uses it as the right
            // anchor for the on-screen column.
            Controls.Add(StreamQuality);
        }

        /// <summary>
        /// The getter builds a new array on each access from the current property values.
        /// </summary>
        private IGraphicControl[] insideNorthEastCornerControls => new[]
                                                                {
                                                                    FastSearchButton,
                                                                    BookmarkButton,
                                                                    ExportStart,
                                                                    VideoFramePtzControlsSwitcher,
                                                                    TimeBox
                                                                };

        private IGraphicControl[] outsideNorthEastCornerControls => new[]
                                                                {
                                                                    FastSearchButton,
                                                                    BookmarkButton,
                                                                    ExportStart,
                                                                    VideoFramePtzControlsSwitcher,
                                                                    ImmersionButton,
                                                                    ZoomInButton,
                                                                    ZoomOutButton,
                                                                    TimeBox
                                                                };

        private IGraphicControl[] outsideShortNorthEastCornerControls => new[]
                                                                {
                                                                    ImmersionButton,
                                                                    ZoomInButton,
                                                                    TimeBox
                                                                };

        /// <summary>
        /// Outside: the time box row is pinned to the top-right corner. Both modes: the on-screen
        /// column sits OnscreenMarginNorth below the top and 5 pixels in from the right.
        /// </summary>
        private void setNorthEastCornerConstraints()
        {
            if (ButtonDockStyle != VideoFrameButtonDockStyle.Inside)
            {
                _layout.SetConstraint(Edge.Top, _northEastCornerTimeBoxRow, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Right, _northEastCornerTimeBoxRow, 0, Edge.Right, this);
            }

            _layout.SetConstraint(Edge.Top, _northEastCornerOnScreenArea, OnscreenMarginNorth, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _northEastCornerOnScreenArea, OnscreenMarginEast, Edge.Right, this);
        }

        /// <summary>
        /// Re-anchors the north-east corner around the clear button; it is called whenever the
        /// button's visibility changes. The local isTimeBoxVisible actually holds the clear
        /// button's visibility.
        /// </summary>
        public void UpdateNorthEastCornerConstraints()
        {
            var isTimeBoxVisible = ClearCameraButton.IsVisible;
            if (isTimeBoxVisible)
            {
                // When the clear button is shown, the immersion/zoom column leaves the on-screen
                // column, becomes a direct child and is placed OnscreenMarginNorth below the time
                // box row.
                _northEastCornerOnScreenArea.Controls.Remove(_northEastCornerVerticalColumn);
                Controls.Add(_northEastCornerVerticalColumn);
                _layout.SetConstraint(Edge.Top, _northEastCornerVerticalColumn, OnscreenMarginNorth, Edge.Bottom, _northEastCornerTimeBoxRow);
                _layout.SetConstraint(Edge.Right, _northEastCornerVerticalColumn, OnscreenMarginEast, Edge.Right, this);
            }

            if (ButtonDockStyle != VideoFrameButtonDockStyle.Inside)
            {
                if (_northEastCornerTimeBoxRow.OrthogonalInnerAligment == Edge.Top)
                {
                    var controls = outsideNorthEastCornerControls;
                    if (ZoomInButton.IsVisible)
                    {
                        var width = 0;
                        controls.Where(c => c.IsVisible).ForEach(c => width += c.Width + HORIZONTAL_MARGIN);
                        if (width > Width - CameraButton.Width)
                            controls = outsideShortNorthEastCornerControls;
                    }
                }
                // Outside: the row's right edge follows the clear button's left edge when that
                // button is visible, otherwise this control's right edge.
                _layout.SetConstraint(Edge.Top, _northEastCornerTimeBoxRow, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Right, _northEastCornerTimeBoxRow, 0, isTimeBoxVisible ? Edge.Left : Edge.Right, 
                    isTimeBoxVisible ? (ILayoutableControl)ClearCameraButton : this);
            }
            else 
            {
                _layout.SetConstraint(Edge.Top, _northEastCornerTimeBoxRow, 0, Edge.Top, this);
            }

            // The on-screen column now hangs 5 pixels left of StreamQuality's right edge.
            // StreamQuality is pinned to the top and, like the row, to the clear button's left
            // edge when that button is visible.
            _layout.SetConstraint(Edge.Top, _northEastCornerOnScreenArea, OnscreenMarginNorth, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, _northEastCornerOnScreenArea, OnscreenMarginEast, Edge.Right, StreamQuality);
            _layout.SetConstraint(Edge.Top, StreamQuality, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, StreamQuality, 0, isTimeBoxVisible ? Edge.Left : Edge.Right, isTimeBoxVisible ? (ILayoutableControl)ClearCameraButton : this);
        }
        #endregion Управляющие элементы

        #region Investigation Time Picker
        /// <summary>
        /// Does nothing if a picker already exists. The picker takes this view's Layer and goes
        /// first in the on-screen column (Outside) or right after the time box row (Inside). The
        /// column is then brought to the front of Controls.
        /// </summary>
        public void ShowTimePicker()
        {
            if (TimePicker != null)
                return;

            TimePicker = _factory.CreateCalendarDateTimePicker(string.Empty);
            TimePicker.Layer = Layer;
            _northEastCornerOnScreenArea.Controls.InsertAt(ButtonDockStyle == VideoFrameButtonDockStyle.Inside ? 1 : 0, TimePicker);
            Controls.BringToFront(_northEastCornerOnScreenArea);
        }

        /// <summary>
        /// Removes and disposes the picker and clears the property, so a later ShowTimePicker
        /// creates a new one.
        /// </summary>
        public void HideTimePicker()
        {
            if (TimePicker == null)
                return;

            _northEastCornerOnScreenArea.Controls.Remove(TimePicker);
            TimePicker.Dispose();
            TimePicker = null;
        }
        #endregion
    }
}
