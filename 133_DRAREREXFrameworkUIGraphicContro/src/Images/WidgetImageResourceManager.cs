/*
 * Turns named images from the theme resource manager into wrappers and keeps them in two keyed
 * caches whose entries are dropped after about an hour. The first GetWrapperFromResource overload
 * builds a composite from one image, or from a set of positional pieces found by probing suffixes.
 * The second overload builds a list of composite resource images keyed by state. GetImage is the
 * one place that reads a bitmap from resources, and the resource manager itself is fetched from
 * the service locator on first use. A single shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DynamicData;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
	public class WidgetImageResourceManager
	{
		/// <summary>
		/// String keys of image resources. Suffixes such as _left or a state name are added to a
		/// name at lookup time and are not part of these constants.
		/// </summary>
		public static class ImageNames
		{
			public const string SPIN_PLUS = "SpinControl.Plus";
			public const string SPIN_MINUS = "SpinControl.Minus";

			public const string ARCHIVE_REPLICAS = "HorizontalTimeline_DropDownArch";
			public const string ADD_ITEM = "Rules.AddItemMidi";
			public const string ADD_PARAMETER = "Rules.AddParameter";
			public const string BOTTOM = "Rules.RuleBottom";
			public const string REMOVE_ITEM = "Rules.RemoveItem";
			public const string REMOVE_ITEM2 = "Rules.RemoveItem2";
			public const string REMOVE_ITEM_NORMAL = "Rules.RemoveItem_normal";
			public const string REMOVE_ITEM_MIDI = "Rules.RemoveItemMidi";
			public const string REMOVE_ITEM_MINI = "Rules.RemoveItemMini";
			public const string DROP_MARKER = "Rules.DropMarker";
			public const string TIME_SEARCH = "Rules.TimeSearch";
			public const string EVENT_SEARCH = "Rules.EventSearch";
			public const string MOVE_IN_ZONE = "Rules.MoveInZone";

			public const string TWO_ZONES = "Rules.TwoZones";
			public const string LINE_INTERSECTION = "Rules.LineIntersection";
			public const string PARAM_BACK = "Rules.ParamBack";
			public const string PARAM_BACK2 = "Rules.ParamBack2";
			public const string META_SEARCH = "Rules.MetaSearch";
			public const string COMMENT = "Rules.Comment";
			public const string BOOKMARK = "Rules.Bookmark";
			public const string ERROR = "Rules.Error";
			public const string EMPTY = "Rules.Empty2";

			public const string BUTTON_BOARDS_EDIT = "Boards.editBTN";
			public const string BUTTON_BOARDS_IDENTIFY = "Boards.identifyBtn";
			public const string BUTTON_CALENDAR = "Button.Calendar";
			public const string BUTTON_CONFIRM = "Button.ConfirmBtn";
			public const string BUTTON_FOLDER = "Button.Folder";
			public const string BUTTON_RADIO = "Button.Radio";
			public const string BUTTON_COLORED = "Button.ColoredButton";
			public const string BUTTON_COLORED_HOVER = "Button.HoveredColoredButton";
			public const string BUTTON_GRAY = "Button.Color.grayBTN";
			public const string BUTTON_BLUE = "Button.Color.blueBTN";
			public const string BUTTON_GREEN = "Button.Color.greenBTN";
			public const string BUTTON_YELLOW = "Button.Color.yellowBTN";
			public const string BUTTON_RED = "Button.Color.redBTN";
			public const string BUTTON_CLOSE = "Button.Close";
			public const string BUTTON_CHECK_BOX = "Button.CheckBox";
			public const string BUTTON_ITEM = "Button.Item";
			public const string BUTTON_CHECK_ITEM = "Button.CheckItem";
			public const string BUTTON_ITEMS_BACKGROUND = "Button.ItemsBackground";
			public const string BUTTON_ITEMS_BACKGROUND_LIGHT = "Button.ItemsBackgroundLight";
			public const string BUTTON_STAR_CHECK_BOX = "Button.StarCheckBox";
			public const string BUTTON_MAP_TOP = "Button.Map.Top";
			public const string BUTTON_OPEN = "Button.Open";
			public const string BUTTON_NEXT_RESULT = "Button.NextResultButtonImage";
			public const string BUTTON_PREV_RESULT = "Button.PrevResultButtonImage";
			public const string BUTTON_RESET_CHOICE = "Button.ResetChoice";
			public const string BUTTON_TOOLBAR_COPY = "Button.Copy";
			public const string BUTTON_TOOLBAR_CUT = "Button.Cut";
			public const string BUTTON_TOOLBAR_PASTE = "Button.Paste";
			public const string BUTTON_TOOLBAR_DELETE = "Button.Delete";
			public const string BUTTON_TOOLBAR_NEW_GROUP = "Button.NewGroup";
			public const string BUTTON_PIC_PLACE = "Button.DetectorsButtons.PicPlace";
			public const string BUTTON_FACE_DETECT = "Button.DetectorsButtons.faceDetect";
			public const string BUTTON_SERIES = "Button.DetectorsButtons.series_btn";
			public const string BUTTON_DOWNLOAD_FACE = "Button.DetectorsButtons.downloadFace";
			public const string BUTTON_LOAD_FACE = "Button.DetectorsButtons.loadFace";
			public const string BUTTON_PAUSE = "Button.DetectorsButtons.Pause";
			public const string BUTTON_MASK = "Button.DetectorsButtons.Mask";
			public const string BUTTON_MIN_AREA = "Button.DetectorsButtons.minArea";
			public const string BUTTON_MAX_AREA = "Button.DetectorsButtons.maxArea";
			public const string BUTTON_PERSPECTIVE = "Button.DetectorsButtons.Perspective";
			public const string BUTTON_OVERLAY = "Button.DetectorsButtons.Overlay";
			public const string BUTTON_SORT = "Button.Sort";
			public const string BUTTON_FONT = "Button.Dialog.font";
			public const string BUTTON_PAGING_PREV_PAGE = "Button.Paging.PrevPage";
			public const string BUTTON_PAGING_NEXT_PAGE = "Button.Paging.NextPage";

			public const string TEXT_BOX_BOX = "TextBox.Box";
			public const string TEXT_BOX_MULTI_BOX = "TextBox.MultiBox";
			public const string TEXT_BOX_BORDER = "TextBox.Border";
			public const string TEXT_BOX_TOP_BOX = "TextBox.TopBox";
			public const string TEXT_BOX_CLEAR_FILTER = "TextBox.ClearFilter";
			public const string TEXT_BOX_LARGE_BOX = "TextBox.LargeBox";

			public const string MENU_MENU_ITEM = "Menu.MenuItem";
			public const string MENU_MENU_ITEM_3 = "Menu.MenuItem3";
			public const string MENU_MENU_ITEM_ARROW = "Menu.MenuItemArrow";
			public const string MENU_ARROW_DOWN = "Menu.ArrowDown";
			public const string MENU_ARROW_UP = "Menu.ArrowUp";

			public const string COMBO_BOX_BOX = "ComboBox.Box";
			public const string COMBO_BOX_POPUP = "ComboBox.Popup";
			public const string COMBO_BOX_DROP_DOWN_BUTTON = "ComboBox.DropDownBtn";

			public const string TREE_VIEW_SPACER = "TreeView.Spacer";
			public const string TREE_VIEW_EXPAND = "TreeView.Expand";
			public const string TREE_VIEW_HORIZONTAL_LINK = "TreeView.HorizontalLink";
			public const string TREE_VIEW_VERTICAL_LINK = "TreeView.VerticalLink";
			public const string TREE_VIEW_DROP_INDICATOR = "TreeView.DropIndicator";

			public const string SHARED_DEFAULT_ICO = "Shared.defaultICO";
			public const string SHARED_FOR_ALARM_ICO = "Shared.forAlarmICO";
			public const string SHARED_SHARE_ICO = "Shared.shareICO";

			public const string SCROLLBAR_SLIDER_BUTTON = "ScrollBar.SliderButton";
			public const string SCROLLBAR_SLIDER_BACK = "ScrollBar.SliderBack";
			public const string SCROLLBAR_SCROLL_LEFT = "ScrollBar.ScrollLeft";
			public const string SCROLLBAR_SCROLL_UP = "ScrollBar.ScrollUp";
			public const string SCROLLBAR_SCROLL_RIGHT = "ScrollBar.ScrollRight";
			public const string SCROLLBAR_SCROLL_DOWN = "ScrollBar.ScrollDown";
			public const string SCROLLBAR_SLIDER_HORIZONTAL = "ScrollBar.ScrollBarSliderHor";
			public const string SCROLLBAR_SLIDER = "ScrollBar.ScrollBarSlider";
			public const string SCROLLBAR_BACKGROUND = "ScrollBar.ScrollBar_background";

			public const string MAP_MACRO_ICON = "Map.Entities.Macro.Icon";

			public const string MAP_PREVIEW_BACKGROUND = "Map.Entities.Preview.Bg";
			public const string MAP_VIDEO_CAMERA_NO_IMAGE = "Map.Entities.VideoCamera.NoImage";
			public const string MAP_ENTITIES_TRACK_ARROW = "Map.Entities.Preview.TrackArrow2";
			public const string MAP_ENTITIES_TRACK = "Map.Entities.Preview.Track";

			public const string MAP_PATTERNS_SOLID = "Map.Patterns.Solid";
			public const string MAP_PATTERNS_LINES = "Map.Patterns.Lines";
			public const string MAP_PATTERNS_DOTS = "Map.Patterns.Dots";
			public const string MAP_PATTERNS_BORDER_SOLID = "Map.Patterns.BorderSolid";
			public const string MAP_PATTERNS_BORDER_DASH = "Map.Patterns.BorderDash";
			public const string MAP_PATTERNS_BORDER_DOTS = "Map.Patterns.BorderDots";

			public const string DIALOG_DIALOG = "Dialog.Dialog";
			public const string DIALOG_SEPARATOR = "Dialog.Separator";
			public const string DIALOG_DELETE_WARNING = "Dialog.Dialog_DeleteWarning";
			public const string DIALOGS_WINDOW_CENTER = "dialogsWnd_center";

			public const string DIRECTION_SELECTOR_BACKGROUND = "DirectionSelector.Background";

			public const string MAP_ENTITIES_TRANSITION_TO_LINKED_MAP = "Map.Entities.TransitionToLinkedMap.TransitionToLinkedMap";
			public const string MAP_ENTITIES_TRACKING = "Map.Entities.Tracking";
			public const string MAP_ENTITIES_SPEAKER = "Map.Entities.Speaker.Speaker";
			public const string MAP_ENTITIES_SENSOR = "Map.Entities.Sensor";
			public const string MAP_ENTITIES_RELAY = "Map.Entities.Relay";
			public const string MAP_ENTITIES_MICROPHONE = "Map.Entities.Microphone.Microphone";
			public const string MAP_ENTITIES_ACFA_DEVICE = "Map.Entities.AcfaDevice";
			public const string MAP_ENTITIES_ENTITIES = "Map.Entities";
			public const string MAP_ENTITIES_VIDEO_CAMERA = "Map.Entities.VideoCamera";

			public const string BOOKMARK_PROTECTED = "Bookmark.Protected";
			public const string BOOKMARK_PARTLY_PROTECTED = "Bookmark.PartlyProtected";
			public const string BOOKMARK_PROTECT_ERROR = "Bookmark.ProtectError";
			public const string BOOKMARK_PROTECT_INPOGRESS = "Bookmark.ProtectInProgress";
			public const string BOOKMARK_EDIT = "Bookmark.Edit";
			public const string BOOKMARK_EXPORT = "Bookmark.Export";
			public const string BOOKMARK_DELETE = "Bookmark.Delete";
			public const string BOOKMARK_SHOW_ARCHIVE = "Bookmark.Archive";

			public const string CONFIG_TREE_INDICATOR = "Indicator";

			public const string JOURNAL_SWITCHER = "DisplayableObjectType.SwitcherImage";
			public const string CONFIG_ERROR_STATUS = "DisplayableObjectType.errorKey";
			public const string CONFIG_MODIFIED_STATUS = "DisplayableObjectType.modifiedKey";

			public const string TRACK_LIFETIME = "TrackParams.lifetime";
		}

		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<WidgetImageResourceManager>();

		/// <summary>
		/// The private constructor and this property give one shared instance, so both caches are
		/// process-wide.
		/// </summary>
		public static WidgetImageResourceManager Instance { get; } = new WidgetImageResourceManager();

		/// <summary>
		/// Suffix order matters: the first entry is the probe for each layout, and the order fixes
		/// the order of the images passed to Setup.
		/// </summary>
		private static readonly string[] HorizontalPositions = {"left", "center", "right"};

		private static readonly string[] VerticalPositions = {"top", "center", "bottom"};

		private DRAREREX.Framework.UI.Contracts.ThemeManagement.IResourceManager _resourceManager;

		/// <summary>
		/// Resolved lazily and then kept, so the service must be registered before the first image
		/// lookup, not before this class loads.
		/// </summary>
		private DRAREREX.Framework.UI.Contracts.ThemeManagement.IResourceManager ResourceManager =>
			_resourceManager ?? (_resourceManager = ServiceLocator.GetInstance<DRAREREX.Framework.UI.Contracts.ThemeManagement.IResourceManager>());

		/// <summary>
		/// Every entry gets the same 60-minute lifetime and the caches are checked every 10
		/// minutes, so an entry can survive for up to about 70 minutes.
		/// </summary>
		private readonly TimeSpan _statesExpirationTime = TimeSpan.FromMinutes(60);
		private readonly TimeSpan _statesCheckInterval = TimeSpan.FromMinutes(10);
		/// <summary>
		/// Each cache is keyed by the wrapper's Key, which already encodes the stretch and tiling
		/// flags, so variants of one name are separate entries.
		/// </summary>
		private readonly DynamicData.SourceCache<CompositeImageWrapper, string> _compositeWrappers = new DynamicData.SourceCache<CompositeImageWrapper, string>(a => a.Key);
		private readonly DynamicData.SourceCache<WidgetImageWrapper, string> _widgetWrappers = new DynamicData.SourceCache<WidgetImageWrapper, string>(a => a.Key);

		/// <summary>
		/// Subscribing here starts expiry for both caches as soon as the single instance is
		/// created.
		/// </summary>
		private WidgetImageResourceManager()
		{
			// Expiry only logs how many entries were removed and how many remain. An expired
			// wrapper is rebuilt from resources on the next request for its key.
			_widgetWrappers.ExpireAfter(s => _statesExpirationTime, _statesCheckInterval)
				.Subscribe(x =>
				{
					Log.Trace($"{x.Count()} wrappers expired. {_widgetWrappers.Keys.Count()} wrappers cached");
				});
			_compositeWrappers.ExpireAfter(s => _statesExpirationTime, _statesCheckInterval)
				.Subscribe(x =>
				{
					Log.Trace($"{x.Count()} composite wrappers expired. {_compositeWrappers.Keys.Count()} composite wrappers cached");
				});
		}

		/// <summary>
		/// Returns the cached wrapper for the key if there is one. Otherwise it probes resources
		/// for four layouts in a fixed order and takes the first that exists: a single image, three
		/// horizontal pieces, three vertical pieces, then a three-by-three grid.
		/// </summary>
		public CompositeImageWrapper GetWrapperFromResource(string name, bool stretch)
		{
			// With stretch, "Button.Close" becomes the key "Button.Close;stretch=True". The
			// resource name used for probing stays the bare name.
			var key = stretch ? $"{name};stretch=True" : name;
			var cached = _compositeWrappers.Lookup(key);
			if (cached.HasValue)
			{
				return cached.Value;
			}

			// The wrapper is created with the full key, while Setup and Name below receive the
			// bare name.
			var wrapper = new CompositeImageWrapper(key);
			// Нужно, чтобы не лазать в ресурсы при каждом обращении
			IBitmapWrapper nullImage = GetImage(name);
			if (nullImage != null)
			{
				// The last Setup argument equals the number of images per row: 1 here and for the
				// vertical strip, 3 for the horizontal strip and for the grid.
				wrapper.Setup(name, new List<IBitmapWrapper> { nullImage }, 1);
			}
			else if (GetImage(getImageName(name, HorizontalPositions[0])) != null)
			{
				// Only the _left piece is probed. The _center and _right entries are whatever
				// GetImage returns for them, including null.
				wrapper.Setup(name, HorizontalPositions.Select(pos => GetImage(getImageName(name, pos))).ToList(), 3);
			}
			else if (GetImage(getImageName(name, VerticalPositions[0])) != null)
			{
				// Vertical strip: name_top, name_center, name_bottom, in that order.
				wrapper.Setup(name, VerticalPositions.Select(pos => GetImage(getImageName(name, pos))).ToList(), 1);
			}
			else if (GetImage(getImageName(name, HorizontalPositions[0], VerticalPositions[0])) != null)
			{
				// Grid names put the horizontal part first, for example name_left_top. The list
				// runs row by row: left_top, center_top, right_top, then the center row and the
				// bottom row, nine images in all.
				wrapper.Setup(name,
					VerticalPositions.SelectMany(posV => HorizontalPositions.Select(posH => GetImage(getImageName(name, posH, posV)))).ToList(), 3);
			}
			else
			{
				// No layout matched, so the wrapper carries only its name. It is still cached
				// below, which keeps later calls from probing resources again until the entry
				// expires.
				Log.Trace("Create empty image wrapper for " + name);
				wrapper.Name = name;
			}

			// Если нужно, устанавливаем 'стрэч'
			if (stretch)
			{
				wrapper.SetStretch();
			}

			// Нужно после того, как картинки в состоянии, финальный штрих
			wrapper.InitProperties();
			// AddOrUpdate replaces an entry with the same key, so the wrapper added last for a key
			// is the one that later lookups return.
			_compositeWrappers.AddOrUpdate(wrapper);
			return wrapper;
		}

		/// <summary>
		/// Builds the stateful wrapper. The key adds ;isTiled=True after the stretch part, for
		/// example "Rules.Empty2;stretch=True;isTiled=True". The states array is not part of the
		/// key, so a later call with the same name and flags gets the wrapper built from the first
		/// call's states.
		/// </summary>
		public WidgetImageWrapper GetWrapperFromResource(string name, bool stretch, bool isTiled, string[] states)
		{
			var key = stretch ? $"{name};stretch=True" : name;
			// Here isTiled changes only the key; the images below are built the same way either
			// way.
			if (isTiled)
			{
				key += ";isTiled=True";
			}

			var cached = _widgetWrappers.Lookup(key);
			if (cached.HasValue)
			{
				return cached.Value;
			}

			// With states {"on", "off"}, the names tried are name_on and name_off. Any image that
			// comes back empty is dropped, so the list can be shorter than states or even empty.
			// Null or empty states give one image for the bare name.
			var images = !states.IsNullOrEmpty()
				? states.Select(state => new CompositeResourceImage(name + '_' + state, stretch)).Where(image => !image.IsEmpty).ToList<CompositeImage>()
				: new List<CompositeImage> {new CompositeResourceImage(name, stretch)};
			var wrapper = new WidgetImageWrapper(key, images);
			_widgetWrappers.AddOrUpdate(wrapper);
			return wrapper;
		}

		/// <summary>
		/// Returns null when the resource is absent, and the probing in GetWrapperFromResource uses
		/// that as its test. Each call reads the resource again and makes a new BitmapWrapper,
		/// because nothing is cached at this level.
		/// </summary>
		public IBitmapWrapper GetImage(string name)
		{
			if (!ResourceManager.ContainResource(name))
			{
				return null;
			}

			var bitmap = ResourceManager.GetResource(name);
			bitmap.Tag = name;
			return new BitmapWrapper(name, bitmap, true);
		}

		/// <summary>
		/// Name of a positional piece: "Button.Close" with "left" gives "Button.Close_left".
		/// </summary>
		private string getImageName(string name, string position)
		{
			return name + "_" + position;
		}

		/// <summary>
		/// Name of a grid piece, with the horizontal part before the vertical part, for example
		/// "Button.Close_right_bottom".
		/// </summary>
		private string getImageName(string name, string positionH, string positionV)
		{
			return name + "_" + positionH + "_" + positionV;
		}
	}
}
