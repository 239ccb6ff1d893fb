/*
 * Declares the factory contract through which UI code obtains its graphic controls: buttons,
 * labels, menus, panels, toolbars, dialogs, timelines, video frames and renderers, map views and
 * search thumbnails. Each Create method returns a control typed by its contract interface, and
 * four get-only properties expose sub-factories for layers, primitives, bookmark primitives and
 * comment primitives. Many methods take a skin id string, and several take extra skin ids for
 * child parts such as labels, text or sub-buttons. Some methods take controls that other methods
 * here return, so callers build those parts first and pass them in, for example a monitor video
 * frame and a context menu before a video channel view.
 */
using System;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteJoystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteLever;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Joystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Lever;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ScrollBar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ShareLayoutDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using BoardParams = DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.Framework.UI.Contracts.Factories {
    
    public partial interface IGraphicControlsFactory {

        /// <summary>
        /// The substrate methods from here to CreateImmersionEditingModeSubstrate take only a skin
        /// id and differ in the contract they return; the immersion editing one returns the base
        /// IBaseCustomSubstrate rather than a dedicated interface.
        /// </summary>
        IEditingModeSubstrate CreateEditingModeSubstrate(String skinId);
        ISearchSubstrate CreateSearchSubstrate(String skinId);
        IArchiveSubstrate CreateArchiveSubstrate(String skinId);

        ILiveOnlySubstrate CreateLiveOnlySubstrate(String skinId);

        IBaseCustomSubstrate CreateImmersionEditingModeSubstrate(String skinId);

        ISubstrateBackground CreateSubstrateBackground(String skinId);

        IAlertPanelContainer CreateAlertViewContainer(String skinId);

        /// <summary>
        /// CreateCalendarPicker returns the plain IPicker, while CreateCalendarDateTimePicker
        /// returns ITimePicker; both take only a skin id.
        /// </summary>
        IPicker CreateCalendarPicker(String skinId);
        ITimePicker CreateCalendarDateTimePicker(String skinId);


        // Comment (the older generation of the bookmarks; only 133's comment chain asks for it)
        ICommentPrimitiveFactory CommentPrimitiveFactory { get; }
        /// <summary>
        /// The comment editor, view, dialog and mask item types sit in Comment namespaces that are
        /// not imported above, so they are written relative to the enclosing namespace, where
        /// GraphicControls resolves to the GraphicControls namespace under it. The editor takes the
        /// frame's IVideoFrameDrawingArea, as CreateBookmarkPrimitiveEditor does.
        /// </summary>
        GraphicControls.VideoChannel.Comment.Primitive.ICommentPrimitiveEditor CreateCommentPrimitiveEditor(string skinId, IVideoFrameDrawingArea drawingArea);
        /// <summary>
        /// Unlike the dialog, which takes a domain string, the view receives its title, text and a
        /// static ICommentPrimitive directly.
        /// </summary>
        GraphicControls.VideoChannel.Comment.ICommentView CreateCommentView(string skinId, string title, string text, GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive.ICommentPrimitive primitive, bool isClosable);
        GraphicControls.VideoChannel.Comment.ICommentDialog CreateCommentDialog(string skinId, string domain, bool linkedToVideoChannel);
        /// <summary>
        /// The mask item takes its DateTime position first and the skin id second, the reverse of
        /// the order most methods here use; CreateBookmarkDialogTimePoint follows the same order.
        /// </summary>
        GraphicControls.VideoChannel.Comment.ICommentDialogMaskItem CreateCommentDialogMaskItem(DateTime position, string skinId);

        // Bookmark
        IBookmarkPrimitiveFactory BookmarkPrimitiveFactory { get; }
        /// <summary>
        /// The Bookmark type is written fully qualified because its namespace is not imported;
        /// CreateBookmarkView, CreateBookmarkDialog and CreateRemoveBookmarkDialog all take that
        /// same type and no skin id.
        /// </summary>
        IBookmarkView CreateBookmarkView(Norvivio.Bl.Bookmarks.Bookmark bookmark, IBookmarkPrimitive primitive, Boolean collapsible);
        IBookmarkPrimitiveEditor CreateBookmarkPrimitiveEditor(string skinId, IVideoFrameDrawingArea drawingArea);
        IExportPrimitiveEditor CreateExportPrimitiveEditor(string skinId);
        IBookmarkListView CreateBookmarkListView();
        /// <summary>
        /// CreateBookmarkDialog returns IBookmarkEditDialog, whereas CreateRemoveBookmarkDialog
        /// returns IBookmarkDialog, so the two dialogs are used through different contracts.
        /// </summary>
        IBookmarkEditDialog CreateBookmarkDialog(Norvivio.Bl.Bookmarks.Bookmark bookmark, Boolean linkedToVideoChannel);
        IDisarmForTimeDialog CreateDisarmForTimeDialog(String cameraName);
        IBookmarkDialog CreateRemoveBookmarkDialog(Norvivio.Bl.Bookmarks.Bookmark bookmark);
        IAlarmCommentDialog CreateAlertCommentDialog();
        IAlertEscalateDialog CreateAlertEscalateDialog();
        IArchiveDeleteIntervalDialog CreateArchiveDeleteIntervalDialog(String skinId);
        /// <summary>
        /// The hot key dialog receives the IHotKeyCommand it shows alongside its skin id.
        /// </summary>
        IHotKeyCommandDialog CreateHotKeyCommandDialog(String skinId, IHotKeyCommand command);

        IReplicateDialog CreateReplicateDialog(String skinId);

        IBookmarkDialogTimePoint CreateBookmarkDialogTimePoint(DateTime position, String skinId);
        ICombobox CreateCombobox();

        ITreeComboBox CreateTreeComboBox();
        /// <summary>
        /// Both switcher methods return IVideoStateSwitcher and take no arguments, so the minimized
        /// form is chosen only by calling CreateMinimizedVideoStateSwitcher.
        /// </summary>
        IVideoStateSwitcher CreateVideoStateSwitcher();
        IVideoStateSwitcher CreateMinimizedVideoStateSwitcher();

        IExportPanel CreateArchiveExportPanel(String skinId);
        
        IReplicationPanel CreateArchiveReplicationPanel(String skinId);

        ISaveInfoPanel CreateSaveInfoPanel();

        IAutoLayoutPanel CreateAutoLayoutPanel();
        /// <summary>
        /// CreateSensorView and CreateLinksView both describe a link by a LinkInfo and an editing
        /// flag; the sensor view also takes a second skin id for its icon image box.
        /// </summary>
        ISensorView CreateSensorView(LinkInfo info, Boolean isEditing, String skinId, string iconImageBoxSkinId);
        ILinksView CreateLinksView(LinkInfo info, Boolean editingMode);
        IRelayView CreateRelayMonitor(string skinId);
        IEquipmentView CreateEquipmentView();
        IMapTabPanel CreateMapTabPanel();

        IVerticalContainer CreateVerticalContainer( String skinId );
        IVerticalPopupContainer CreateVerticalPopupContainer(string skinId);


        /// <summary>
        /// LayerFactory and PrimitiveFactory, like the bookmark and comment primitive factories,
        /// are get-only, so callers can read these sub-factories but cannot replace them through
        /// this contract.
        /// </summary>
        IGraphicControlLayerFactory LayerFactory { get; }
        IPrimitiveFactory PrimitiveFactory { get; }
        ITelemetryAreaZoomView CreateTelemetryAreaZoomView(string skinId);
        IDigitalAreaZoomView CreateDigitalAreaZoomView(string skinId);
        /// <summary>
        /// CreateAnimatedImageBox returns the same IImageBox contract as CreateImageBox, so the
        /// animated form is chosen by the method, not by the returned type.
        /// </summary>
        IImageBox CreateAnimatedImageBox(string skinId);

        ISideToolbar CreateSideToolbar( String skinId );
        IRightSideButtonsPanel CreateRightSideControlPanel( String skinId );
        IArchivePanel CreateArchivePanel(string skinId);
        /// <summary>
        /// The slider takes three skin ids, one for itself and one each for its date and time
        /// modules; since all are required, the module skin ids are passed even when
        /// isDateTimeVisible is false.
        /// </summary>
        ISlider CreateSlider(string skinId, bool isDateTimeVisible, string dateModuleSkinId,string timeModuleSkinId);
        IDialer CreateDialer(string skinId);
        ITelemetryPanel CreateTelemetryPanel(string skinId);
        /// <summary>
        /// The object tree panel needs a layout manager, the business layer provider and a filter
        /// control; the filter control is typed as plain IGraphicControl, so any control, including
        /// one from CreateGraphicControl, fits.
        /// </summary>
        IObjectTreeSidePanel CreateObjectTreePanel(string skinId, ILayoutManager layoutManager, IBusinessLayerProvider bl, IGraphicControl filterControl);
        IStoryBoard CreateStoryBoard();

        IObjectTreeTabControl CreateObjectTreeTabControl(string skinId);
        /// <summary>
        /// CreateLever and CreateDiscreteLever each take a second skin id for a label, while
        /// CreateJoystick and CreateDiscreteJoystick take only one skin id.
        /// </summary>
        ILever CreateLever(string skinId, string labelSkinId);
        IDiscreteLever CreateDiscreteLever(string skinId, string topLabelSkinId);

        ILeversPanel CreateLeversPanel(string skinId);
        IJoystick CreateJoystick(string skinId);
        IDiscreteJoystick CreateDiscreteJoystick(string skinId);

        ITelemetryPresetPanel CreateTelemetryPresetPanel(string skinId);
        ITelemetryPresetToolbar CreateTelemetryPresetToolbar(string skinId);

        IEventFilterStatusPane CreateEventFilterStatusPane(string skinId);

        /// <summary>
        /// The two CreateSimpleButton overloads differ only by the extra name string; the same
        /// one-argument and two-argument pattern repeats for CreateCompositeBackgroundButton,
        /// CreateImageButton and CreateLabel, whose second string is a text skin id or the text
        /// itself.
        /// </summary>
        ISimpleButton CreateSimpleButton(string skinId);
        ISimpleButton CreateSimpleButton(string skinId, string name);
        IDesktopLayoutButton CreateDesktopLayoutButton(string skinId);
        IVirtualVideoWallButton CreateVirtualVideoWallButton(string skinId);
        IDesktopLayoutToolbar CreateDesktopLayoutToolbar();
        ILayoutButton CreateLayoutButton(string skinId, string textSkinId);
        IDesktopLayoutPanel CreateDesktopLayoutPanel();
        IVideoWallDesktopEditor CreateVideoWallDesktopEditor();
        /// <summary>
        /// The container takes the panel and editor that CreateDesktopLayoutPanel and
        /// CreateVideoWallDesktopEditor return, so a caller creates those two first and hands them
        /// in.
        /// </summary>
        IVideoWallDesktopContainer CreateVideoWallDesktopContainer(string skinId, IDesktopLayoutPanel panel, IVideoWallDesktopEditor editor);
        IAvailableDesktopLayoutsPanel CreateAvailableDesktopLayoutsPanel();
        ISingleDesktopLayoutControl CreateSingleDesktopLayoutControl();
        IMonitorNumberView CreateMonitorNumberView();

        ICompositeBackgroundButton CreateCompositeBackgroundButton(string skinId);

        ICompositeBackgroundButton CreateCompositeBackgroundButton(string skinId, string skinTextId);

        /// <summary>
        /// The alert button takes a second skin id named for an animated image box.
        /// </summary>
        IAlertButton CreateAlertButton(string skinId, string animatedImageBoxSkinId);

        IVideoFramePTZPosition CreateVideoFramePTZPositionControl(string skinId);
        IVideoFramePTZZoom CreateVideoFramePTZZoomControl(string skinId);

        IDigitalOnScreenZoom CreateDigitalOnScreenZoomControl();

        /// <summary>
        /// The Edge argument picks the arrows' direction; the PTZ position and zoom controls above
        /// take only a skin id.
        /// </summary>
        IVideoFramePTZArrows CreateVideoFramePTZArrows(string skinId, Edge direction);

        /// <summary>
        /// The four skin ids come in two pairs, a max and a normal skin for the buttons and the
        /// same for the top button, in the order max, normal, top max, top normal.
        /// </summary>
        ISlideButtonContainer CreateSlideButtonContainer(string buttonMaxSkinId, string buttonSkinId,
                                                         string topButtonMaxSkinId, string topButtonSkinId);

        IImageButton CreateImageButton(String skinId);
        IImageButton CreateImageButton(string skinId, string textSkinId);
        IImmersionModeVideoPoint CreateImmersionModeVideoPoint(String skinId);

        IDropDownButton CreateDropDownButton(string skinId);

        /// <summary>
        /// Three methods return IToggleButton; the layer and simple forms take a skin id,
        /// CreateDefaultCheckBox takes none, and callers pick the variant by method name.
        /// </summary>
        IToggleButton CreateLayerToggleButton(string skinId);

        IToggleButton CreateSimpleToggleButton(string skinId);

        IToggleButton CreateDefaultCheckBox();

        /// <summary>
        /// The collapsible panel takes separate skins for the panel and its header, plus caption
        /// text and a tooltip for that caption.
        /// </summary>
        ICollapsiblePanel CreateCollapsiblePanel(string skinId, string headerSkinId,
            string caption, string captionTooltip);

        IContextMenu CreateContextMenu(string skinId);
        /// <summary>
        /// Items nest through parentItem, and items built this way can be gathered into the
        /// collection that CreateMenuBody takes together with a ContextMenuStyle.
        /// </summary>
        IMenuItem CreateMenuItem(string skinId, string key, IMenuItem parentItem, string text);
        IMenuBody CreateMenuBody(System.Collections.Generic.ICollection<IMenuItem> menuItemCollection, ContextMenuStyle style);
        IMenuSlider CreateMenuSlider(string skinId);

        IImageBox CreateImageBox(String skinId);
        ISvgImageBox CreateSvgImageBox(string skinId);

        ILabel CreateLabel(String skinId);
        /// <summary>
        /// Overload choice follows the second argument: CreateLabel(s, "Title") binds to the text
        /// overload, CreateLabel(s, true) to the isStatic overload, and CreateLabel(s, null) also
        /// to the text overload, since null does not convert to bool.
        /// </summary>
        ILabel CreateLabel(string skinId, string text);
        /// <summary>
        /// isStatic: the label's text seldom changes (a caption, a title), so it may be drawn from a kept texture.
        /// </summary>
        ILabel CreateLabel(string skinId, bool isStatic);
        /// <summary>
        /// CreateFlickerSymbol returns an ILabel and takes no skin id.
        /// </summary>
        ILabel CreateFlickerSymbol();

        IBoardSelectorView CreatePanelSelectorView(string skinId);
        ILayoutSelectorView CreateLayoutSelectorView(string skinId);
        IToolTipControl CreateToolTipControl(string skinId);

        /// <summary>
        /// The layout thumbnail is identified by a Guid and a name and receives its cells as an
        /// array of RectangleF values; the IButtonTextEditor parameter also appears in
        /// CreateMapTab, which identifies a map the same way.
        /// </summary>
        ILayoutThumbnail CreateLayoutThumbnail(string skinId, Guid layoutId, String layoutName,
            System.Drawing.RectangleF[] grid, IButtonTextEditor textEditor);
        IChartBackground CreateChartBackground(string skinId);
        ICounterBoardChart CreateCounterBoardChart(string skinId);

        /// <summary>
        /// BoardParams here resolves through the using alias above, which binds the name to the
        /// LogicalObjects type; a using alias takes precedence over same-named types brought in by
        /// the namespace imports.
        /// </summary>
        IBoardThumbnail CreateBoardThumbnail(String skinId, BoardParams.BoardType panelType, string title);
        /// <summary>
        /// Host and camera status buttons each come in a big and a normal form, chosen by method
        /// name, with the same contract and a skin id.
        /// </summary>
        IHostStatusButton CreateBigHostStatusButton(string skinId);
        IHostStatusButton CreateHostStatusButton(string skinId);
        ICameraStatusButton CreateBigCameraStatusButton(string skinId);
        ICameraStatusButton CreateCameraStatusButton(string skinId);
        IStatusFooterPanel CreateStatusFooterPanel();

        /// <summary>
        /// The map toolbar is the only map method here that takes the IMapManager; the selector
        /// takes a skin id, and a tab also takes the map's Guid, name and a text editor.
        /// </summary>
        IMapToolbar CreateMapToolbar(IMapManager mapManager, String skinId);
        IMapSelectorView CreateMapSelectorView(string skinId);

        IMapTab CreateMapTab(String skinId, Guid mapId, String mapName, IButtonTextEditor textEditor);
        IListView CreateListView(string skinId);
        IPresetListView CreatePresetListView(string skinId);

        IPlayControl CreatePlayControl(String skinId);

        /// <summary>
        /// The universal slider works on float bounds and a float default, while
        /// CreateDiscreteSlider uses int bounds, an int default and a step count, along with skins
        /// for its zoom in and zoom out buttons.
        /// </summary>
        IUniversalSlider CreateUniversalSlider(String skinId, String tooltipText,
            float min, float max, float defaultValue);

        IDiscreteSlider CreateDiscreteSlider(string skinId, string tooltipText,
            string zoomInButtonSkinId, string zoomOutButtonSkinId, int min, int max, int defaultValue, int stepCount);

        /// <summary>
        /// This overload passes min, max and defaultValue explicitly; the shorter overload below
        /// takes neither bounds nor default.
        /// </summary>
        ISoundLevel CreateSoundLevel(string skinId, string muteButtonToolTip,
            string muteButtonSkin, float min, float max, float defaultValue);
        // The channel view's form (133 VideoChannelElementsView): the level's own range.
        ISoundLevel CreateSoundLevel(string skinId, string muteButtonToolTip, string muteButtonSkin);
        // The older system toolbar's tab buttons (133 SystemToolbar, SettingButtonContainer).
        DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar.ISettingButtonContainer CreateSettingButtonContainer();
        /// <summary>
        /// The button group container takes the skin id of its group image, while
        /// CreateSettingButtonContainer takes no arguments.
        /// </summary>
        DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar.IButtonGroupContainer CreateButtonGroupContainer(string groupImageSkinId);

        INotificationPanel CreateNotificationPanel(string skinId);
        ISlidePanel CreateSlidePanel(string skinId);
        /// <summary>
        /// CreateTabbedToolbar and CreateTopPanel each take only a flag, smooth motion and pinned
        /// state, and no skin id.
        /// </summary>
        ITabbedToolbar CreateTabbedToolbar(Boolean isSmoothMotionAllowed);
        IArchiveToolbar CreateArchiveToolbar(string skinId);
        ITab CreateTab(String skinId, String panelSkinId);
        ITopPanel CreateTopPanel(bool isPinned);
        IScrollPanel CreateScrollPanelWithBar(String skinId);
        /// <summary>
        /// The rollup panel takes a second skin id named for its scroll panel.
        /// </summary>
        IRollupPanel CreateRollupPanel(String skinId, String scrollPanelSkinId);

        /// <summary>
        /// CreateComboboxMenu and CreateComboboxMenuWithLimit share one signature and return type,
        /// so the limited menu is reached only by calling it by name; the interval menu takes the
        /// same IComboboxMenuVisibilityStrategy.
        /// </summary>
        IComboboxMenu CreateComboboxMenu(string skinId, IComboboxMenuVisibilityStrategy visibilityStrategy);
        IComboboxIntervalMenu CreateComboboxIntervalMenu(string skinId, IComboboxMenuVisibilityStrategy visibilityStrategy);
        IComboboxMenu CreateComboboxMenuWithLimit(string skinId, IComboboxMenuVisibilityStrategy visibilityStrategy);
        IControlPanel CreateControlPanel();

        IHorizontalTimeline CreateHorizontalTimeline();

        IArchiveTimeline CreateArchiveTimeline(string skinId);
        IArchiveTimeScale CreateArchiveTimeScale(String skinId);

        ITrackTitle CreateTrackTitle(string skinId, String text);

        IArchivePositionSelectorDialog CreateTimelineCursorPositioningDialog(string skinId);

        /// <summary>
        /// The channel view is assembled from parts: a monitor frame such as one from
        /// CreateMonitorVideoFrame, an elements presenter, and a context menu such as one from
        /// CreateContextMenu; the view itself takes no skin id.
        /// </summary>
        IVideoChannelView CreateVideoChannelView(IMonitorVideoFrame videoFrame,
            IVideoChannelElementsPresenter elementsPresenter,
            IContextMenu contextMenu);

        /// <summary>
        /// CreateVideoChannelSubstrate takes no skin id, unlike the substrate methods at the top;
        /// the two bottom toolbar methods return the same ISubstrateBottomToolbar contract and
        /// differ only by name.
        /// </summary>
        ISubstrate CreateVideoChannelSubstrate();
        ISubstrateBottomToolbar CreateVideoChannelSubstrateBottomToolbar(string skinId);
        ISubstrateBottomToolbar CreateAlarmViewBottomToolbar(string skinId);


        /// <summary>
        /// All three flags are required parameters, so the favourite toggle state is passed even
        /// when isFavoriteButtonVisible is false.
        /// </summary>
        IVideoChannelElementsView CreateVideoChannelElements(string skinId, bool allowButtonMenuCamera, bool isFavoriteButtonVisible, bool isFavoriteButtonToggleOn);

        /// <summary>
        /// The container receives its search, previous and next buttons as arguments, so a caller
        /// creates them first, for example with CreateCompositeBackgroundButton and
        /// CreateSimpleButton.
        /// </summary>
        ISearchFragmensControlContainer CreateSearchFragmentsControlContainer(string skinId,
                                                                               ICompositeBackgroundButton searchButton,
                                                                               ISimpleButton previousSearchButton,
                                                                               ISimpleButton nextSearchButton);

        ISearchResultView CreateSearchResultView(string skinId);

        // The older fragment-search views (133 ArchiveSearchModeSwitcher, MqSelectorView, SearchFragmentEventFilterView,
        // the MomentQuest parameter views; 119's ArchiveSearchMode*Switcher).
        IArchiveSearchRangeSelector CreateArchiveSearchRangeSelector();
        IScrollableContainer CreateScrollableContainer(string skinId, string panelSkinId);
        INotificationView CreateNotificationView(string labelSkinId);
        ISearchCommentsView CreateSearchCommentsView(string labelSkinId);
        /// <summary>
        /// The event filter view and other events filter types sit in a namespace that is not
        /// imported, so they are written fully qualified; the MomentQuest selector and criteria
        /// views and the textbox below are written the same way.
        /// </summary>
        DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog.ISearchFragmentEventFilterView CreateSearchFragmentEventFilterView(string skinId);
        /// <summary>
        /// CreateAlertTypeSelector returns the same IEventFilterView contract as
        /// CreateEventFilterView but takes no initial EventFilter.
        /// </summary>
        IEventFilterView CreateAlertTypeSelector(string skinId);
        DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog.IOtherEventsFilter CreateOtherEventsFilter(string skinId);
        /// <summary>
        /// The tree view selector takes four skin ids, for itself, its title label, its selected
        /// label and its button, plus the title text.
        /// </summary>
        ITreeViewSelector CreateTreeViewSelector(string skinId, string titleLabelSkinId, string selectedLabelSkinId, string buttonSkinId, string title);
        DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.IMqSelectorView CreateMqSelectorView(string skinId);
        DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ICriteriaView CreateCriteriaView(string skinId);
        DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox.ITextbox CreateTextbox(string skinId, string skinTextId);

        /// <summary>
        /// videoData and watermarkRenderer default to null, so CreateVideoFrame("skin") passes null
        /// for both; C# writes these defaults into the calling code when it compiles, so a changed
        /// default reaches callers only once they are rebuilt.
        /// </summary>
        IVideoFrame CreateVideoFrame(string skinId,
                    IVideoData videoData = null,
                    IWatermarkRenderer watermarkRenderer = null);

        IConfigurableWatermarkRenderer CreateConfigurableWatermarkRenderer();

        /// <summary>
        /// The monitor frame requires its IVideoData with no default, unlike CreateVideoFrame; its
        /// contract is the one CreateVideoChannelView and CreateStitchedVideoRenderer take.
        /// </summary>
        IMonitorVideoFrame CreateMonitorVideoFrame(string skinId,
                                                   IVideoData videoData);

        IVideoRenderer CreateBaseVideoRenderer();

        /// <summary>
        /// All three renderer methods return IVideoRenderer: the base one takes nothing, the
        /// panomorph one a video frame and an IDewarpController, the stitched one a monitor frame
        /// and an IVideoStitching.
        /// </summary>
        IVideoRenderer CreatePanomorphVideoRenderer( IVideoFrame videoFrame, IDewarpController wrapper );
        IVideoRenderer CreateStitchedVideoRenderer (IMonitorVideoFrame videoFrame, IVideoStitching stitching);

        IWidget CreateWidget(string skinId);
        /// <summary>
        /// Horizontal and vertical widgets take an int space and a name instead of a skin id.
        /// </summary>
        IHorizontalWidget CreateHorizontalWidget(int space, string name);
        IVerticalWidget CreateVerticalWidget(int space, string name);

        IGraphicControl CreateGraphicControl(string skinId);

        IGraphicControl CreateTransparencyGraphicControl(string skinId);
        /// <summary>
        /// The root pane is hosted by the Windows Forms control passed as peerContainer and
        /// receives a tool tip processor, such as one from CreateToolTipProcessor, and a drag and
        /// drop manager.
        /// </summary>
        IRootPane CreateRootPane(System.Windows.Forms.Control peerContainer, IToolTipProcessor toolTipProcessor, IDragDropManager dragDropManager);

        IToolTipProcessor CreateToolTipProcessor();
        IGraphicControlRenderer CreateGraphicControlRenderer();

        /// <summary>
        /// The drop-down menu and its items reuse the IContextMenu and IMenuItem contracts; each
        /// drop-down item takes a text skin and its text.
        /// </summary>
        IContextMenu CreateDropDownMenu(String skinId);
        IMenuItem CreateDropDownMenuItem(String skinId, String skinTextId, String text);
        /// <summary>
        /// The layout choice item takes an ILayoutControl, such as one from CreateLayoutControl, so
        /// that control is created before the item.
        /// </summary>
        IMenuItem CreateLayoutChoiceMenuItem(String skinId, ILayoutControl control);

        ILayoutControl CreateLayoutControl(string skinId);

        IEventFilterView CreateEventFilterView(string skinId, EventFilter initialFilter);

        /// <summary>
        /// T is inferred from the control argument and must be a reference type implementing
        /// IWinFormsControl, so a struct cannot be adapted; the returned adapter carries that same
        /// T in its contract.
        /// </summary>
        IWinFormsControlAdapter<T> CreateWinFormsControlAdapter<T>(T control)
            where T : class, IWinFormsControl;

        ISystemToolbar CreateSystemPageToolbar();
        ITimeBox CreateTimeBox(string skinId);
        /// <summary>
        /// CreateSystemTimeBox returns a composite background button rather than the ITimeBox that
        /// CreateTimeBox returns.
        /// </summary>
        ICompositeBackgroundButton CreateSystemTimeBox(string skinId);

        IServerTime CreateServerTime(string skinId);
        IStreamQuality CreateStreamQuality();

        INumberPicker CreateNumberPicker();

        IScrollBar CreateScrollBar(string skinId);

        /// <summary>
        /// The preview takes a skin for itself and one for its frame, plus two int zoom values,
        /// maxZoom and multiplierZoom.
        /// </summary>
        IAlertPreview CreateAlertPreview(string previewSkinId,
                                         string frameSkinId,
                                         int maxZoom,
                                         int multiplierZoom);

        IBorderedVideoFrameRenderer CreateBorderedVideoFrameRenderer();

        /// <summary>
        /// This thumbnail locates its fragment by track and event Guids, a TimeRange and an alert,
        /// and takes a RectangleF zoomBounds with the useZoomOnAlertObject flag; the comment
        /// variant below takes a single DateTime and a user comment string and has no zoomBounds.
        /// </summary>
        ISearchFragmentThumbnail CreateSearchFragmentThumbnail(string skinId,
                                                               Guid trackId,
                                                               ICameraAdapter cameraAdapter,
                                                               Guid eventId,
                                                               DRAREREX.Framework.Utility.TimeRange fragmentPosition,
                                                               IAlert alert,
                                                               bool useZoomOnAlertObject,
                                                               System.Drawing.RectangleF zoomBounds,
                                                               DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs detectorEventArgs);

        /// <summary>
        /// The storyboard thumbnail returns the same contract from only a camera adapter and a
        /// TimeRange, with no skin id, ids or alert.
        /// </summary>
        ISearchFragmentThumbnail CreateStoryBoardThumbnail(ICameraAdapter cameraAdapter, DRAREREX.Framework.Utility.TimeRange fragmentPosition);

        ISearchFragmentThumbnail CreateSearchCommentFragmentThumbnail(string skinId,
                                                               Guid trackId,
                                                               ICameraAdapter cameraAdapter,
                                                               Guid eventId,
                                                               DateTime fragmentPosition,
                                                               IAlert alert,
                                                               string userComment,
                                                               bool useZoomOnAlertObject,
                                                               DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs detectorEventArgs);

        ITimeCompressorPlayControl CreateTimeCompressorPlayControl(string skinId);

        ITimeCompressorView CreateTimeCompressorView(string skinId);

        /// <summary>
        /// The map preview is built over an IMapSurface supplied by the caller.
        /// </summary>
        IMapPreview CreateMapPreview(string skinId,
            IMapSurface mapSurface);

        /// <summary>
        /// CreateGlMapSurfaceRenderer, CreateImageButtonRenderer and CreateTagNTrackCalibrationView
        /// take no arguments.
        /// </summary>
        IMapSurfaceRenderer CreateGlMapSurfaceRenderer();
        IMapLoadError CreateMapLoadError(String skinId);
        IImageButtonRenderer CreateImageButtonRenderer();
        ITagNTrackCalibrationView CreateTagNTrackCalibrationView();

        IStitchedVideoUnderlay CreateStitchedVideoUnderlay();

        /// <summary>
        /// The stitched video parts chain through their arguments: the view takes an
        /// IVideoStitching, the crop takes that view, and the area zoom renderer takes an
        /// IVideoFrameRenderer.
        /// </summary>
        IStitchedVideoView CreateStitchedVideoView(IVideoStitching videoStitching);

        IStitchedVideoCrop CreateStitchedVideoCrop (IStitchedVideoView view);

        IStitchedVideoAreaZoomRenderer CreateStitchedVideoAreaZoomRenderer(IVideoFrameRenderer renderer);

        IResolutionSelectionPanel CreateResolutionSelectionPanel();
        /// <summary>
        /// The counter indicator takes the ILayoutableControl it belongs to as its parent.
        /// </summary>
        ITopPanelCounterIndicator CreateCounterIndicator(ILayoutableControl parent);
        IShareLayoutDialog CreateShareLayoutDialog();

        /// <summary>
        /// The single line preview takes an extra skin id for its info icon; the multi line one
        /// takes only its own skin id.
        /// </summary>
        IInfoPanelView CreateInfoMultiLinePreview(String skinId);
        IInfoPanelView CreateInfoSingleLinePreview(string skinId, string infoIconSkinId);
    }

}
