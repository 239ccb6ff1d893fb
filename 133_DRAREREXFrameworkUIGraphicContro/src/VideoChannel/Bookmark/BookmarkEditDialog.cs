/*
 * Provides the bookmark editing dialog: it loads a bookmark's time range, cameras, notes,
 * categories, marker geometry, protection and confidentiality into controls, and exposes the
 * user's choices through the IBookmarkEditDialog members. The constructor builds the toolbar
 * controls, InitControls adds category and notes, the Settings setter fills the category list, and
 * Show copies the bookmark into the controls while _isSuspendEvents mutes re-entrant handlers.
 * UpdateConstraint rebuilds a top-to-bottom layout chain whenever visibility changes. At most one
 * secondary dialog, either the camera selector or the marker point editor, is open at a time, and
 * it is managed through _secondaryDialogController. For new, editable bookmarks, the last
 * protection choices and the open secondary dialog are remembered in business-layer dialog
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.ObjectTree;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using Norvivio.Bl.Settings;
using Norvivio.Bl.Bookmarks;
using static Norvivio.Bl.Bookmarks.Geometry.Types;

using LabelStringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;
using ElementStringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    using Point = global::System.Drawing.Point;
    /// <summary>
    /// Built on BaseTimeRangeDialog, which supplies the period pickers, the period separator, the
    /// Apply and Cancel buttons and the ContentPanel layout that this class extends.
    /// </summary>
    public class BookmarkEditDialog : BaseTimeRangeDialog, IBookmarkEditDialog
    {
        #region Skin IDs
        public const string SKIN_ID = "{B7684210-5D7D-44DA-895A-5E5EAB718E2C}";

        public const string POINT_BUTTON_SKIN_ID = "{FBA1839D-ED40-4B53-8E55-3D073CE2E068}";
        public const string ELLIPSE_BUTTON_SKIN_ID = "{509306AD-598E-4BBE-933B-128F54C0DABA}";
        public const string SQUARE_BUTTON_SKIN_ID = "{18424BED-A9D6-4DC8-B073-E157F0D916F8}";
        public const string MASK_ELLIPSE_BUTTON_SKIN_ID = "{3BF40003-DB0F-4780-AC01-D4C5E960AAB6}";
        public const string MASK_SQUARE_BUTTON_SKIN_ID = "{1E685385-43CE-470C-AF56-44E0C30A6E78}";

        public const string INFO_PANEL_SKIN_ID = "{4302C24A-D9AE-4CCD-A691-38CECED6D8FB}";
        public const string INFO_PANEL_RED_SKIN_ID = "{D828708D-6618-4EB9-B5AC-5FB259D098A5}";
        public const string INFO_ICON_RED_SKIN_ID = "{4FDF9285-4D94-436A-84F6-7AD8565342EF}";
        #endregion Skin IDs

        /// <summary>
        /// When false, the camera selection button and its separator are hidden and left out of the
        /// layout, and openCameraSelectorDialog does nothing.
        /// </summary>
        public bool IsMultiCamerasSupported { get; set; } = true;

        /// <summary>
        /// The bookmark passed to the constructor, held by reference; the dialog reads it in Show
        /// but writes nothing back into it.
        /// </summary>
        public Norvivio.Bl.Bookmarks.Bookmark Bookmark { get; }

        /// <summary>
        /// A clone taken in the constructor, before any control has touched Bookmark, so callers
        /// can compare the edited values against the starting state.
        /// </summary>
        public Norvivio.Bl.Bookmarks.Bookmark OriginBookmark { get; }

        #region Label max duration hours
        /// <summary>
        /// Holds the max-duration label. Its minimum height is set to the warning panel's height so
        /// that switching between the label and the warning keeps the row height steady.
        /// </summary>
        private ContainerWidget _labelMaxDurationHoursContainer;
        private readonly Label _labelMaxDurationHours = new Label();
        #endregion Label max duration hours

        #region Category
        /// <summary>
        /// The separators below are created in OnSkinApplied, so they stay null until the skin is
        /// applied; UpdateControlsVisibility checks them for null for that reason.
        /// </summary>
        private UniversalWidget _selectCameraSeparator;

        private UniversalWidget _categorySeparator;

        private UniversalWidget _notesSeparator;

        private IInfoPanelView _maxDurationHoursWarnInfo;

        private UniversalWidget _primitivesSeparator;

        private UniversalWidget _protectSeparator;

        private UniversalWidget _checkBoxSeparator;

        private readonly Label _categoryLabel = new Label();

        /// <summary>
        /// Shows the computed protection expiry date; it is visible only while protection is on
        /// with a fixed number of days.
        /// </summary>
        private IInfoPanelView _protectionExpiresInfo;
        /// <summary>
        /// Shown instead of the protection controls when protection is meant to be visible but is
        /// not supported; UpdateConstraint then lays out this panel in their place.
        /// </summary>
        private IInfoPanelView _protectionUnsupportedInfo;

        private readonly ComboBox _categoryComboBox = new ComboBox();
        #endregion Category

        #region Select cameras
        private ICompositeBackgroundButton _selectCamerasButton;
        private readonly ISecondaryDialogController _secondaryDialogController;
        private ISecondaryDialog _cameraSelectorDialog;
        /// <summary>
        /// Camera adapters filled by the camera selector through BindSelectedCameras; each change
        /// to the collection rebuilds _cameras.
        /// </summary>
        private ObservableCollection<ICameraAdapter> _cameraCollections;
        #endregion Select cameras

        #region Notes
        private readonly Label _labelNotes = new Label();
        private readonly MultilineTextBox _notes = new MultilineTextBox(true, true);
        #endregion Notes

        #region Primitives
        private readonly Label _primitiveLabel = new Label();
        private ICompositeBackgroundButton _primitiveDialogButton;
        /// <summary>
        /// Non-null only while the marker point editor is open; every teardown path goes through
        /// bookmarkPrimitiveDialogDispose, which sets it back to null.
        /// </summary>
        private BookmarkPrimitiveDialog _bookmarkPrimitiveDialog;
        private IToggleButton _pointPrimitiveButton;
        private IToggleButton _rectanglePrimitiveButton;
        private IToggleButton _ellipsePrimitiveButton;
        private IToggleButton _rectangleMaskPrimitiveButton;
        private IToggleButton _ellipseMaskPrimitiveButton;
        /// <summary>
        /// Starts empty so that the ForEach calls in Show do nothing when the dialog is not linked
        /// to a video channel and createToolbar never creates the buttons.
        /// </summary>
        private IToggleButton[] _primitiveButtons = Array.Empty<IToggleButton>();
        #endregion Primitives

        #region Prohibited camera settings
        private readonly CheckBox _confidentiallyCheckBox = new CheckBox("Button.CheckBox");
        /// <summary>
        /// Computed once in the constructor for the bookmark's domain. It controls whether the
        /// confidential checkbox is created, laid out, loaded and saved.
        /// </summary>
        private readonly bool _accessConfidentiallyBookmarks;
        #endregion Prohibited camera settings

        #region Protect
        /// <summary>
        /// ShouldResetOnDisable is false on the protect controls so that disabling them keeps the
        /// checked state and value that saveSettings and the IsProtect family read later.
        /// </summary>
        private readonly CheckBox _protectCheckBox = new CheckBox("Button.CheckBox") { ShouldResetOnDisable = false } ;
        private readonly RadioButton _protectIndefinitelyRadioButton = new RadioButton() { ShouldResetOnDisable = false };
        private readonly RadioButton _protectForRadioButton = new RadioButton() { ShouldResetOnDisable = false };

        private readonly Label _labelStorageDays = new Label();
        /// <summary>
        /// The limits set here are defaults: createToolbar sets 1..1024 with a value of 30, and
        /// Show replaces the maximum with Settings.MaxAllowedRetentionPeriod.
        /// </summary>
        private readonly SpinEdit _storageDaysSpinEdit = new SpinEdit(32, false, false);
        #endregion Protect

        /// <summary>
        /// When false, no marker controls are created, and Show, UpdateControlsVisibility and
        /// UpdateConstraint skip every step that touches those controls.
        /// </summary>
        private readonly bool _linkedToVideoChannel;

        #region Areas

        /// <summary>
        /// None means that no area is chosen; in that state the marker settings button is disabled
        /// and the point editor is closed.
        /// </summary>
        private EAreaType _areaType = EAreaType.None;

        #endregion Areas

        private IDomainBookmarkSettings _settings;

        #region Cameras
        /// <summary>
        /// Names of the currently selected cameras; the Cameras property and the Apply button rule
        /// both read this list.
        /// </summary>
        private List<string> _cameras = new List<string>();

        /// <summary>
        /// Cameras the bookmark had when Show ran. For an edited bookmark they go to the selector's
        /// check strategy together with the primary camera.
        /// </summary>
        private List<string> _lockedCameras = new List<string>();
        #endregion Cameras

        /// <summary>
        /// Set for the whole of Show so that restoring toggle states and visibility does not
        /// trigger relayouts or PrimitiveButtonClick notifications part way through.
        /// </summary>
        private bool _isSuspendEvents;
        /// <summary>
        /// Holds the sampled subscription to _onDialogButtonsUpdate. Close disposes it first, so no
        /// queued button update can run after the dialog starts closing.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Notes and category changes push a tick here instead of updating the buttons directly.
        /// The 100 ms Sample in the constructor turns a burst of keystrokes into at most one update
        /// per interval.
        /// </summary>
        private readonly Subject<Unit> _onDialogButtonsUpdate = new Subject<Unit>();

        /// <summary>
        /// Throws through ArgumentNotNull when bookmark is null. The clone, the confidentiality
        /// permission check and the toolbar all depend on the bookmark, so they run after that
        /// check.
        /// </summary>
        public BookmarkEditDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer, Norvivio.Bl.Bookmarks.Bookmark bookmark, bool linkedToVideoChannel=true) : base(SKIN_ID, factory, renderer)
        {
            Bookmark = bookmark.ArgumentNotNull(nameof(bookmark));
            OriginBookmark = Bookmark.Clone();

            _accessConfidentiallyBookmarks = SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessConfidentialBookmarks, bookmark.Domain);

            _linkedToVideoChannel = linkedToVideoChannel;
            _secondaryDialogController = new SecondaryDialogController(this);

            Caption = LabelStringResources.BookmarkDialog_AddBookmark;
            // Sample emits the latest tick once per 100 ms window that had one, so typing five
            // characters within 100 ms causes a single updateDialogButtonsState call, routed
            // through ObserveOnMain.
            _cleanup.Add(_onDialogButtonsUpdate.Sample(TimeSpan.FromMilliseconds(100)).ObserveOnMain().Subscribe(_ => updateDialogButtonsState()));
            createToolbar();
        }

        /// <summary>
        /// Both secondary dialogs are closed before the controller that shows them is disposed. The
        /// camera collection handler is detached before the subscriptions in _cleanup are released.
        /// </summary>
        public override void Dispose()
        {
            cameraSelectorDialogDispose();
            bookmarkPrimitiveDialogDispose();
            _secondaryDialogController.Dispose();

            cleanupCameraCollections();

            _cleanup.Dispose();

            base.Dispose();
        }

        #region IBookmarkEditDialog Members

        public bool IsProtect => _protectCheckBox.IsChecked;

        public bool IsRetentionIndefinitely => _protectIndefinitelyRadioButton.IsChecked;

        public int StorageDays => _storageDaysSpinEdit.Value;

        /// <summary>
        /// The camera selector takes priority when both dialogs exist. When neither is visible the
        /// result is 0, so callers can treat 0 as having no side panel.
        /// </summary>
        public int SecondaryDialogWidth
        {
            get
            {
                ISecondaryDialog cameraSelectorDialog = _cameraSelectorDialog;
                if ((cameraSelectorDialog != null) && cameraSelectorDialog.IsVisible)
                {
                    return _cameraSelectorDialog.Width;
                }

                BookmarkPrimitiveDialog bookmarkPrimitiveDialog = _bookmarkPrimitiveDialog;
                if ((bookmarkPrimitiveDialog != null) && bookmarkPrimitiveDialog.IsVisible)
                {
                    return _bookmarkPrimitiveDialog.Width;
                }

                return 0;
            }
        }

        private bool _isProtectVisible;

        /// <summary>
        /// Both conditions must hold: the flag set by the caller and the licence service's storage
        /// protection flag, which is fetched from ServiceLocator on every read.
        /// </summary>
        public bool IsProtectVisible
        {
            get
            {
                return _isProtectVisible
                       && ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable;
            }
            set { _isProtectVisible = value; }
        }

        public bool IsPropertiesReadonly { get; set; }

        public bool IsPrivacyMaskVisible { get; set; }

        #region Optional Protected Bookmark settings

        public bool IsConfidentially => _confidentiallyCheckBox.IsChecked;

        #endregion Optional Protected Bookmark settings

        public Size NotesSize => _notes.GetFullTextAreaSize();

        public string Notes
        {
            get { return _notes.Text; }
            set { _notes.Text = value; }
        }

        public bool IsMultiTimePointSupported { get; set; }

        public event EventHandler PreviewChanged;

        public IToggleButton[] PrimitiveButtons => _primitiveButtons;

        public string[] Cameras => _cameras.ToArray();

        /// <summary>
        /// The combo box items carry category Ids as their Data (see bindSettingControls). The
        /// getter keeps only string entries and drops duplicates, so a repeated Id appears once.
        /// </summary>
        public string[] Categories
        {
            get
            {
                return _categoryComboBox.MultipleSelectedData.OfType<string>().Distinct().ToArray();
            }
            set
            {
                _categoryComboBox.MultipleSelectedData = value;
            }
        }

        /// <summary>
        /// Assigning settings rebuilds the category items and reapplies visibility at once. Show
        /// dereferences Settings without a null check, so a value must be assigned before Show.
        /// </summary>
        public IDomainBookmarkSettings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                bindSettingControls(_settings);
                UpdateControlsVisibility();
            }
        }

        private string _areaName;

        public string AreaName
        {
            get { return _areaName; }
            // The name is also pushed into an open marker point editor, so a rename shows up
            // without reopening it.
            set
            {
                _areaName = value;

                if (_bookmarkPrimitiveDialog != null)
                {
                    _bookmarkPrimitiveDialog.PrimitiveTypeName = value;
                }
            }
        }

        public EAreaType AreaType
        {
            get { return _areaType; }
            // Switching to None closes an open marker point editor, because points cannot be
            // edited without an area. Any value then re-evaluates the marker settings button.
            set
            {
                _areaType = value;

                if (_bookmarkPrimitiveDialog != null)
                {
                    if (value == EAreaType.None)
                    {
                        bookmarkPrimitiveDialogDispose();
                    }
                }

                updatePrimitiveDialogButtonState();
            }
        }

        #endregion IBookmarkEditDialog Members

        /// <summary>
        /// Records which secondary dialog was last opened. loadSettings restores it and Show
        /// reopens the camera selector when it equals CameraSelection.
        /// </summary>
        public ESecondaryDialog LastSecondaryDialog { get; private set; }

        public event EventHandler AddTimePointRequested;

        public event DataEventHandler<DateTime> PrimitivePointSelected;

        public event DataEventHandler<DateTime> RemovePrimitivePointRequested;

        public event EventHandler RemoveAllPrimitivePointsRequested;

        /// <summary>
        /// Carries the area type and the primitive type picked; onPrimitiveButtonClick raises it
        /// with the clicked toggle button as the sender.
        /// </summary>
        public event DataEventHandler<(EAreaType, EPrimitiveType)> PrimitiveButtonClick;

        /// <summary>
        /// Disposing _cleanup first stops sampled button updates from running during teardown.
        /// Settings are saved before base.Close, while the controls still hold the user's choices.
        /// </summary>
        public override void Close()
        {
            _cleanup.Dispose();

            // OK survives only when the caller set OK and the bookmark has content (non-empty
            // notes or at least one category) and at least one camera. For example, OK with empty
            // notes, no categories and two cameras becomes Cancel.
            DialogResult = DialogResult == global::System.Windows.Forms.DialogResult.OK
                                            && ((!Notes.IsNullOrEmpty() || Categories.Any())
                                                && Cameras.Any()) ? global::System.Windows.Forms.DialogResult.OK : global::System.Windows.Forms.DialogResult.Cancel;

            saveSettings();

            base.Close();
        }

        /// <summary>
        /// Copies the bookmark into the controls in a fixed order: range limits, protection,
        /// cameras, notes, categories, markers, enabled states, remembered settings and expiry
        /// text; only then does it show the dialog and possibly reopen the camera selector.
        /// </summary>
        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            _isSuspendEvents = true;

            try
            {
                // Must be set before any Value assignment below, so that a stored storage period
                // is judged against the domain's maximum and not the default 1024.
                _storageDaysSpinEdit.Max = Settings.MaxAllowedRetentionPeriod;
                TimeRange = Bookmark.LocalTimeRange;


                #region Protect
                bool isProtectionSupported = IsProtectionSupported();
                // The box is ticked only when the bookmark is already protected and protection is
                // supported.
                _protectCheckBox.IsChecked = Bookmark.Protection == EProtection.Protected && isProtectionSupported;
                // A new bookmark in a domain with mandatory protection cannot be unticked.
                // Readonly properties or missing protection support also lock the box.
                _protectCheckBox.IsCheckable = _protectCheckBox.IsEnabled = (!Settings.MandatoryProtection || !Bookmark.IsNew) && !IsPropertiesReadonly && isProtectionSupported;
                // The retention sub-controls follow the box: they are enabled only when it is both
                // enabled and ticked.
                _labelStorageDays.IsEnabled = _storageDaysSpinEdit.IsEnabled = _protectIndefinitelyRadioButton.IsEnabled = _protectForRadioButton.IsEnabled = _protectCheckBox.IsEnabled && _protectCheckBox.IsChecked;

                _confidentiallyCheckBox.IsChecked = Bookmark.Access == EAccess.Confidential;

                // No stored period, or a new bookmark in a domain whose default is indefinite,
                // falls back to the domain's default number of days with the indefinite option
                // selected.
                if (Bookmark.StoragePeriod == null || (Bookmark.IsNew && Settings.RetentionPeriodType == ERetentionPeriodDisplayMode.Indefinitely))
                {
                    _storageDaysSpinEdit.Value = Settings.RetentionPeriod;
                    _protectIndefinitelyRadioButton.IsChecked = true;
                }
                else if (!Bookmark.IsNew && Bookmark.Protection == EProtection.NotProtected)
                {
                    _storageDaysSpinEdit.Value = Settings.RetentionPeriod;
                    _protectForRadioButton.IsChecked = Settings.RetentionPeriodType != ERetentionPeriodDisplayMode.Indefinitely;
                    _protectIndefinitelyRadioButton.IsChecked = Settings.RetentionPeriodType == ERetentionPeriodDisplayMode.Indefinitely;
                }
                else if (Bookmark.StoragePeriod != null)
                {
                    _storageDaysSpinEdit.Value = Bookmark.Protection == EProtection.NotProtected || Bookmark.IsNew ? Settings.RetentionPeriod : Bookmark.GetStorageDays();
                    _protectForRadioButton.IsChecked = true;
                }

                // Any null along the description chain yields an empty camera list, so initCameras
                // always gets an array.
                initCameras(Bookmark.CameraDescriptions?.Descriptions?.Select(d => d.CameraAccessPoint)?.ToArray() ?? Array.Empty<string>());
                Notes = Bookmark.Message;
                // Categories are assigned only when the bookmark has some, so an empty or null
                // list leaves the combo box selection as it is.
                if (Bookmark.Categories?.Any() == true)
                {
                    Categories = Bookmark.Categories.ToArray();
                }

                if (_linkedToVideoChannel)
                {
                    // Markers are restored from the primary camera only; area geometry on other
                    // cameras is not shown here.
                    var areaType = Bookmark.GetAreaType(Bookmark.PrimaryCamera);
                    if (areaType != EAreaType.None)
                    {
                        // The AreaType setter also updates the marker settings button, so it is
                        // assigned before the matching toggle button is switched on.
                        AreaType = areaType;

                        var figure = Bookmark.GetArea(Bookmark.PrimaryCamera);
                        if (figure != null)
                        {
                            switch (areaType)
                            {
                                case EAreaType.Area:
                                    // An Area can be points, rectangles or ellipses, and each
                                    // geometry case lights the matching toggle.
                                    switch (figure.ValueCase)
                                    {
                                        case Norvivio.Bl.Bookmarks.Geometry.ValueOneofCase.Points:
                                            _pointPrimitiveButton.IsToggleOn = true;
                                            break;
                                        case Norvivio.Bl.Bookmarks.Geometry.ValueOneofCase.Rectangles:
                                            _rectanglePrimitiveButton.IsToggleOn = true;
                                            break;
                                        case Norvivio.Bl.Bookmarks.Geometry.ValueOneofCase.Ellipses:
                                            _ellipsePrimitiveButton.IsToggleOn = true;
                                            break;
                                    }
                                break;
                                case EAreaType.Mask:
                                    // A Mask has only rectangle and ellipse buttons, so a points
                                    // geometry under Mask lights no button.
                                    switch (figure.ValueCase)
                                    {
                                        case Norvivio.Bl.Bookmarks.Geometry.ValueOneofCase.Rectangles:
                                            _rectangleMaskPrimitiveButton.IsToggleOn = true;
                                            break;
                                        case Norvivio.Bl.Bookmarks.Geometry.ValueOneofCase.Ellipses:
                                            _ellipseMaskPrimitiveButton.IsToggleOn = true;
                                            break;
                                    }
                                break;
                            }
                        }
                    }
                }

                // Runs after the radio buttons were set above, because the spin edit's enabled
                // state and the unsupported/expiry panels depend on them.
                updateProtectTimeEnabledState();

                updateDialogButtonsState();

                // Readonly properties disable every marker toggle; when the dialog is not linked
                // to a video channel the array is empty and nothing changes.
                _primitiveButtons.ForEach(b => b.IsEnabled = !IsPropertiesReadonly);

                _notes.IsEnabled = _categoryComboBox.IsEnabled = _confidentiallyCheckBox.IsEnabled = BrowseBegin.IsEnabled = BrowseEnd.IsEnabled = TimeBeginPicker.IsEnabled = TimeEndPicker.IsEnabled = !IsPropertiesReadonly;

                updatePrimitiveDialogButtonState();

                // Loaded after the bookmark defaults, so for a new, editable bookmark the
                // remembered protection and confidentiality choices override them.
                loadSettings();

                // Recomputed last because both loadSettings and the branches above may have
                // changed the day count and visibility.
                updateProtectionExpires();

                base.Show(rootPane, alignment, location);

                // Reopens the camera selector only after base.Show, because the secondary dialog
                // controller shows it next to the dialog once that is on screen.
                if (LastSecondaryDialog == ESecondaryDialog.CameraSelection)
                {
                    openCameraSelectorDialog();
                }
                #endregion Protect
            }
            finally
            {
                // Cleared in finally so that an exception part way through Show cannot leave the
                // handlers muted for the rest of the dialog's life.
                _isSuspendEvents = false;
            }
        }

        /// <summary>
        /// Called by the Settings setter and by the base class. The separators may still be null
        /// here, because they appear only in OnSkinApplied.
        /// </summary>
        protected override void UpdateControlsVisibility()
        {
            base.UpdateControlsVisibility();

            // All five protection controls share one flag: the caller's visibility switch combined
            // with protection support.
            _labelStorageDays.IsVisible = _storageDaysSpinEdit.IsVisible = _protectIndefinitelyRadioButton.IsVisible = _protectForRadioButton.IsVisible = _protectCheckBox.IsVisible = IsProtectVisible && IsProtectionSupported();
            // The max-duration label and its warning panel are mutually exclusive, and both are
            // hidden when the dialog shows no time range.
            _labelMaxDurationHoursContainer.IsVisible = IsTimeRangeAvailable() && !isMaxDurationExceeded();
            _maxDurationHoursWarnInfo.IsVisible = IsTimeRangeAvailable() && isMaxDurationExceeded();
            _selectCamerasButton.IsVisible = IsMultiCamerasSupported;
            if(_selectCameraSeparator!=null)
                _selectCameraSeparator.IsVisible = IsMultiCamerasSupported;
            var hasVisibleCategories = this.hasVisibleCategories();
            _categoryLabel.IsVisible = hasVisibleCategories;
            _categoryComboBox.IsVisible = hasVisibleCategories;
            if(_categorySeparator!=null)
                _categorySeparator.IsVisible = hasVisibleCategories;
            if (_linkedToVideoChannel)
            {
                // Privacy mask buttons depend on IsPrivacyMaskVisible, and the marker settings
                // button on multi time point support; none of them exist unless the dialog is
                // linked to a video channel.
                _ellipseMaskPrimitiveButton.IsVisible = _rectangleMaskPrimitiveButton.IsVisible =
                                          IsPrivacyMaskVisible;
                _primitiveDialogButton.IsVisible = IsMultiTimePointSupported;
            }

            if (_primitivesSeparator != null)
                _primitivesSeparator.IsVisible = _linkedToVideoChannel;

        }

        /// <summary>
        /// A new bookmark gets the period controls only when multiple time points are supported.
        /// For example, with IsMultiTimePointSupported false and Bookmark.IsNew true this returns
        /// false, whatever the base class says.
        /// </summary>
        protected override bool IsTimeRangeAvailable() => base.IsTimeRangeAvailable() && (IsMultiTimePointSupported || !Bookmark.IsNew);

        /// <summary>
        /// Creates the six separators used by UpdateConstraint and UpdateControlsVisibility. Until
        /// this runs, layout code must not assume they exist.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            _selectCameraSeparator = CreateSeparator();
            _categorySeparator = CreateSeparator();
            _notesSeparator = CreateSeparator();
            _primitivesSeparator = CreateSeparator();
            _protectSeparator = CreateSeparator();
            _checkBoxSeparator = CreateSeparator();
            _notes.RequestFocus();
        }

        /// <summary>
        /// Refreshes Apply before the base class reacts, so the max-duration text matches the new
        /// range.
        /// </summary>
        protected override void OnTimeRangeChanged()
        {
            updateDialogButtonsState();
            base.OnTimeRangeChanged();
        }

        public void SetFocusOnText()
        {
            if (!_notes.IsEnabled)
            {
                return;
            }

            _notes.RequestFocus();
        }

        /// <summary>
        /// Adds the category and notes controls and the info panels. The protect, camera and marker
        /// controls are added earlier, by createToolbar in the constructor.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();
            ApplyButton.Text = StringResources.Global_Save;
            // --- Category ---
            {
                _categoryLabel.Text = LabelStringResources.BookmarkDialog_Category;
                ContentPanel.Controls.Add(_categoryLabel);



                // ReadOnly with MultiSelect turns the combo box into a checklist of categories,
                // not a free-text field.
                _categoryComboBox.ReadOnly = true;
                _categoryComboBox.Items.MultiSelect = true;
                _categoryComboBox.Popup.AutoSize = false; //to show correct vertical scroll
                ContentPanel.Controls.Add(_categoryComboBox);

                // ItemSelected is detached and reattached around each CreateItems call in
                // bindSettingControls so that rebuilding the items fires no change.
                _categoryComboBox.ItemSelected += categoryComboBox_ItemSelected;
                _categoryComboBox.SizeChanged += _categoryComboBox_SizeChanged;

            }
            // ---


            _maxDurationHoursWarnInfo = ControlsFactory.CreateInfoSingleLinePreview(INFO_PANEL_RED_SKIN_ID, INFO_ICON_RED_SKIN_ID);
            _maxDurationHoursWarnInfo.IsVisible = false;
            // The warning is shown and hidden by UpdateControlsVisibility; its VisibleChanged
            // relayouts the dialog once the skin has been applied.
            _maxDurationHoursWarnInfo.VisibleChanged += _maxDurationHoursWarnInfo_VisibleChanged;
            _maxDurationHoursWarnInfo.SkinApplied += _maxDurationHoursWarnInfo_SkinApplied;

            // Starts hidden; updateProtectTimeEnabledState shows it only when protection with a
            // fixed number of days is active.
            _protectionExpiresInfo = ControlsFactory.CreateInfoSingleLinePreview(INFO_PANEL_SKIN_ID, "{02E05AD6-1783-434E-A3D4-544EE31EE86A}");
            _protectionExpiresInfo.IsVisible = false;
            _protectionExpiresInfo.VisibleChanged += _protectionExpiresInfo_VisibleChanged;
            ContentPanel.Controls.Add(_protectionExpiresInfo);

            _protectionUnsupportedInfo = ControlsFactory.CreateInfoMultiLinePreview("{18217D9D-BA59-411E-A84A-59AF93D8799C}");
            _protectionUnsupportedInfo.IsVisible = false;
            ContentPanel.Controls.Add(_protectionUnsupportedInfo);

            // --- Notes ---
            {
                _labelNotes.Text = LabelStringResources.Global_Comment;
                // The container has AutoSize off, so _maxDurationHoursWarnInfo_SkinApplied gives
                // it a minimum height equal to the warning panel's.
                _labelMaxDurationHoursContainer = new ContainerWidget
                {
                    AutoSize = false,
                };
                _labelMaxDurationHoursContainer.Controls.Add(_labelMaxDurationHours);
                ContentPanel.Controls.Add(_labelNotes);

                // Height is fixed at 60; the width comes from the west and east constraints set in
                // UpdateConstraint.
                _notes.FixedSize = new Size(0, 60);
                _notes.TextChanged += notes_TextChanged;
                ContentPanel.Controls.Add(_notes);
            }
            // ---
        }

        /// <summary>
        /// Rebuilds the whole vertical chain from scratch. ctrl tracks the bottom-most control
        /// placed so far, and each section hangs 5 or 10 units below it; the chain ends with
        /// SetButtonsConstraint(ctrl).
        /// </summary>
        protected override void UpdateConstraint()
        {
            // Old constraints are dropped first, so controls that became hidden since the last
            // layout leave no stale anchors behind.
            ContentPanelLayout.DiscardConstraints();

            if (IsTimeRangeAvailable())
            {
                SetPeriodConstraint();
                SetSeparatorConstraint(PeriodSeparator, BrowseEnd);
                if (IsMultiCamerasSupported)
                {
                    // With a period shown, the camera button sits 5 units under the period
                    // separator; without one it is pinned to the top of the content panel.
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _selectCamerasButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, PeriodSeparator);
                }
            }
            else if (IsMultiCamerasSupported)
            {
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _selectCamerasButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, ContentPanel);
            }

            // --- Category ---
            DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl ctrl;
            
                // The category section is laid out only when settings list at least one category;
                // otherwise notes attach directly to whatever follows the camera selector.
                if (hasVisibleCategories())
                {
                // getNorthEdgeAfterCameraSelector can return ContentPanel itself, in which case
                // the label must align with the panel's North edge, not its South edge.
                var northEdge = getNorthEdgeAfterCameraSelector();
                var northEdgeType = ReferenceEquals(northEdge, ContentPanel) ? DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North : DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South;
                // Category Label
                {
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _categoryLabel, 5, northEdgeType, northEdge);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _categoryLabel, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                }

                // Category Combo Box
                {
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _categoryComboBox, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, _categoryLabel);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _categoryComboBox, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _categoryComboBox, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, ContentPanel);
                }

                // Category separator
                SetSeparatorConstraint(_categorySeparator, _categoryComboBox);
                // Later sections chain below the category separator.
                ctrl = _categorySeparator;

            }
            else
            {
                // Without categories, notes attach to the camera separator, the period separator
                // or the panel top, depending on which is present.
                ctrl = getNorthEdgeAfterCameraSelector();
            }

            // --- Notes ---
            {
                // Same rule as for categories: anchoring to ContentPanel uses its North edge, any
                // other control its South edge.
                var edgeType = ReferenceEquals(ctrl, ContentPanel) ? DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North : DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South;

                // Notes label
                {
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _labelNotes, 5, edgeType, ctrl);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _labelNotes, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                }

                // Notes
                {
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _notes, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, _labelNotes);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _notes, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _notes, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, ContentPanel);
                }

                // Note separator
                SetSeparatorConstraint(_notesSeparator, _notes);
                // Everything below the notes chains from the notes separator.
                ctrl = _notesSeparator;
            }
            // ---

            // --- Video channel specific controls ---
            if (_linkedToVideoChannel)
            {
                // Primitives label
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _primitiveLabel, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                // The marker label is bottom-aligned with the point button, so the label and the
                // button row share a baseline.
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Bottom, _primitiveLabel, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Bottom, _pointPrimitiveButton);

                // Point
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _pointPrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                // The buttons run left to right: point, ellipse, rectangle, then the two mask
                // buttons when privacy masks are visible. Each one is 5 units right of the
                // previous.
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _pointPrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _primitiveLabel);
                // Point Circle
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _ellipsePrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _ellipsePrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _pointPrimitiveButton);

                // Point Square
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _rectanglePrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _rectanglePrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _ellipsePrimitiveButton);

                if (IsPrivacyMaskVisible)
                {
                    // Point Circle Mask
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _ellipseMaskPrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _ellipseMaskPrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _rectanglePrimitiveButton);

                    // Point Square Mask
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _rectangleMaskPrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _rectangleMaskPrimitiveButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _ellipseMaskPrimitiveButton);
                }

                if (IsMultiTimePointSupported)
                {
                    // The marker settings button goes 10 units under the marker label, and the
                    // separator follows it. Without multi time points the separator sits directly
                    // under the label.
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _primitiveDialogButton, 10, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, _primitiveLabel);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _primitiveDialogButton, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                    SetSeparatorConstraint(_primitivesSeparator, _primitiveDialogButton);
                }
                else
                {
                    SetSeparatorConstraint(_primitivesSeparator, _primitiveLabel);
                }

                // The protection or confidentiality sections below chain from the marker
                // separator.
                ctrl = _primitivesSeparator;


                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _primitiveLabel, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Bottom, _primitiveLabel, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Bottom, _pointPrimitiveButton);
            }

            // The unsupported-protection notice and the protection controls are alternatives: when
            // the notice is visible, the checkbox, radio buttons and day count get no constraints.
            if (_protectionUnsupportedInfo.IsVisible)
            {
                _protectionUnsupportedInfo.InfoText = StringResources.BookmarkDialog_ProtectionUnsupported;
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectionUnsupportedInfo, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _protectionUnsupportedInfo
                    , 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, ContentPanel);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _protectionUnsupportedInfo
                    , 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);

                // The notice becomes the anchor for the protect separator, which then becomes the
                // anchor for what follows.
                ctrl = _protectionUnsupportedInfo;
                SetSeparatorConstraint(_protectSeparator, ctrl);
                ctrl = _protectSeparator;
            }

            // --- Protect ---
            else if (IsProtectVisible)
            {
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectCheckBox, 10, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _protectCheckBox, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);

                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectIndefinitelyRadioButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, _protectCheckBox);
                // The indefinite option is indented 20 units under the checkbox. The fixed-days
                // option, the spin edit and the days label continue on the same row to its right.
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _protectIndefinitelyRadioButton, 20, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);

                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectForRadioButton, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectIndefinitelyRadioButton);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _protectForRadioButton, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _protectIndefinitelyRadioButton);

                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _storageDaysSpinEdit, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectForRadioButton);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _storageDaysSpinEdit, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _protectForRadioButton);

                // The days label is 5 units below the spin edit's top, level with the spin edit's
                // text.
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _labelStorageDays, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _storageDaysSpinEdit);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _labelStorageDays, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _storageDaysSpinEdit);

                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _labelStorageDays, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, ContentPanel);

                // The spin edit is the lowest protection control, unless the expiry notice is laid
                // out under it.
                ctrl = _storageDaysSpinEdit;

                if (_protectionExpiresInfo.IsVisible)
                {
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _protectionExpiresInfo, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, _protectionExpiresInfo, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.East, ContentPanel);
                    ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _protectionExpiresInfo, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);

                    ctrl = _protectionExpiresInfo;
                }

                SetSeparatorConstraint(_protectSeparator, ctrl);
                ctrl = _protectSeparator;
            }
            // ---

            if (_accessConfidentiallyBookmarks)
            {
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.North, _confidentiallyCheckBox, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.South, ctrl);
                ContentPanelLayout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, _confidentiallyCheckBox, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.West, ContentPanel);

                ctrl = _confidentiallyCheckBox;
            }

            // In this sequence the only CheckBox that can end up in ctrl is the confidentiality
            // checkbox, so its own separator appears only when that checkbox ended the chain.
            if (ctrl is CheckBox)
            {
                _checkBoxSeparator.IsVisible = true;
                SetSeparatorConstraint(_checkBoxSeparator, ctrl);
                ctrl = _checkBoxSeparator;
            }
            else
            {
                _checkBoxSeparator.IsVisible = false;
            }

            // The dialog buttons go below the last control placed, whichever section that was.
            SetButtonsConstraint(ctrl);
        }

        /// <summary>
        /// Stores the marker time points, forwards them to an open point editor, and widens
        /// TimeRange to cover them. For example, a range of 10:00–10:05 with points at 09:58 and
        /// 10:03 becomes 09:58–10:05, and a range that already covers every point stays as it is.
        /// </summary>
        public void SetPrimitivePoints(IEnumerable<DateTime> points)
        {
            _timePoints = points;

            _bookmarkPrimitiveDialog?.SetPrimitivePoints(_timePoints);

            if (_timePoints.Any())
            {
                // The current Begin and End take part in Min and Max, so the range can only grow
                // and never shrinks to the points.
                var minDate = _timePoints.Concat(TimeRange.Begin).Min();
                var maxDate = _timePoints.Concat(TimeRange.End).Max();

                if ((TimeRange.Begin > minDate || TimeRange.End < maxDate))
                {
                    TimeRange = new TimeRange(minDate, maxDate);
                }
            }
        }

        /// <summary>
        /// Kept so that a point editor opened later receives the latest points right after it is
        /// shown.
        /// </summary>
        private IEnumerable<DateTime> _timePoints = Array.Empty<DateTime>();

        private void categoryComboBox_ItemSelected(object sender, EventArgs e)
        {
            // Apply is updated through the sampled subject, while PreviewChanged fires at once for
            // each selection.
            _onDialogButtonsUpdate.OnNext(Unit.Default);
            onPreviewChanged();
        }

        private void _categoryComboBox_SizeChanged(object sender, EventArgs e)
        {
            // The popup is capped at the combo box's width and half the dialog's height; for
            // example, a 600-unit-tall dialog allows a popup of at most 300.
            _categoryComboBox.Popup.MaximumSize = new Size(_categoryComboBox.Width, this.Height / 2);
        }

        private void notes_TextChanged(object sender, EventArgs e)
        {
            _onDialogButtonsUpdate.OnNext(Unit.Default);
            onPreviewChanged();
        }

        /// <summary>
        /// A toggled marker button can change which controls are shown, so the layout is rebuilt,
        /// except during Show where the restored toggles would cause repeated relayouts.
        /// </summary>
        private void primitiveButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_isSuspendEvents)
            {
                return;
            }

            UpdateConstraint();
        }

        private void button_SkinApplied(object sender, EventArgs e)
        {
            if (sender is IToggleButton button)
            {
                // Each toggle button is sized to its toggle image once the skin supplies it.
                button.Size = button.ToggleImageSize;
            }
        }

        /// <summary>
        /// Works as a toggle: a click while the point editor is open only closes it. Otherwise the
        /// camera selector is closed first so that one secondary dialog is open at a time.
        /// </summary>
        private void primitiveDialogButton_Click(object sender, EventArgs e)
        {
            if (_bookmarkPrimitiveDialog != null)
            {
                bookmarkPrimitiveDialogDispose();


                return;
            }

            bookmarkPrimitiveDialogDispose();
            cameraSelectorDialogDispose();

            // All editor events are wired before Show, and bookmarkPrimitiveDialogDispose detaches
            // them again.
            _bookmarkPrimitiveDialog = new BookmarkPrimitiveDialog(ControlsFactory, ControlsFactory.CreateGraphicControlRenderer());
            _bookmarkPrimitiveDialog.AddTimePointRequested += bookmarkPrimitiveDialog_AddTimePointRequested;
            _bookmarkPrimitiveDialog.RemovePrimitivePointRequested += _bookmarkPrimitiveDialog_RemovePrimitivePointRequested;
            _bookmarkPrimitiveDialog.RemoveAllPrimitivePointsRequested += _bookmarkPrimitiveDialog_RemoveAllPrimitivePointsRequested;
            _bookmarkPrimitiveDialog.PrimitivePointSelected += bookmarkPrimitiveDialog_PrimitivePointSelected;
            _bookmarkPrimitiveDialog.Closed += bookmarkPrimitiveDialog_Closed;
            _bookmarkPrimitiveDialog.PrimitiveTypeName = AreaName;

            _secondaryDialogController.Show(_bookmarkPrimitiveDialog);

            // The points are pushed after Show, so the editor gets them once it is on screen.
            _bookmarkPrimitiveDialog.SetPrimitivePoints(_timePoints);
        }

        private void bookmarkPrimitiveDialog_PrimitivePointSelected(object sender, DataEventArgs<DateTime> e)
        {
            // The handlers below re-raise the editor's requests with this dialog as the sender, so
            // callers subscribe only to this class.
            PrimitivePointSelected.Call(this, e.Data);
        }

        private void _bookmarkPrimitiveDialog_RemovePrimitivePointRequested(object sender, DataEventArgs<DateTime> e)
        {
            RemovePrimitivePointRequested.Call(this, e.Data);
        }

        private void _bookmarkPrimitiveDialog_RemoveAllPrimitivePointsRequested(object sender, EventArgs e)
        {
            RemoveAllPrimitivePointsRequested.Call(this);
        }

        private void bookmarkPrimitiveDialog_AddTimePointRequested(object sender, EventArgs e)
        {
            AddTimePointRequested.Call(this);
        }

        /// <summary>
        /// Safe to call repeatedly, because it returns when no selector exists.
        /// </summary>
        private void cameraSelectorDialogDispose()
        {
            if (_cameraSelectorDialog == null)
            {
                return;
            }

            // LastSecondaryDialog is cleared only while the main dialog is visible: a selector
            // closed by the user is forgotten, but teardown after the dialog has closed keeps the
            // value saveSettings already recorded.
            if (IsVisible)
            {
                LastSecondaryDialog = ESecondaryDialog.None;
            }

            disposeSecondaryDialog(_cameraSelectorDialog, cameraSelectorDialog_Closed);
            _cameraSelectorDialog = null;
        }

        private void bookmarkPrimitiveDialogDispose()
        {
            if (_bookmarkPrimitiveDialog == null)
            {
                return;
            }

            // Handlers are detached before the editor is closed, so the closing editor can raise
            // nothing into this dialog.
            _bookmarkPrimitiveDialog.AddTimePointRequested -= bookmarkPrimitiveDialog_AddTimePointRequested;
            _bookmarkPrimitiveDialog.RemovePrimitivePointRequested -= _bookmarkPrimitiveDialog_RemovePrimitivePointRequested;
            _bookmarkPrimitiveDialog.RemoveAllPrimitivePointsRequested -= _bookmarkPrimitiveDialog_RemoveAllPrimitivePointsRequested;
            _bookmarkPrimitiveDialog.PrimitivePointSelected -= bookmarkPrimitiveDialog_PrimitivePointSelected;

            disposeSecondaryDialog(_bookmarkPrimitiveDialog, bookmarkPrimitiveDialog_Closed);
            _bookmarkPrimitiveDialog = null;
        }

        /// <summary>
        /// Removes the Closed handler before calling Close. Otherwise Close would call back into
        /// the *_Closed handler, which would try to tear down the same dialog a second time.
        /// </summary>
        private void disposeSecondaryDialog(ISecondaryDialog dialog, EventHandler closedHandler)
        {
            if (dialog == null)
            {
                return;
            }

            dialog.Closed -= closedHandler;
            dialog.Close();
            dialog.Dispose();
        }

        /// <summary>
        /// Runs when the editor closes itself; it goes through the same teardown as a programmatic
        /// close.
        /// </summary>
        private void bookmarkPrimitiveDialog_Closed(object sender, EventArgs e)
        {
            bookmarkPrimitiveDialogDispose();
        }

        private void camerasButton_Click(object sender, EventArgs e)
        {
            openCameraSelectorDialog();
        }

        private void cameraSelectorDialog_Closed(object sender, EventArgs e)
        {
            cameraSelectorDialogDispose();
        }

        /// <summary>
        /// Does nothing when the camera button is hidden, which also covers a remembered
        /// CameraSelection when multiple cameras are unsupported. A second click closes the open
        /// selector.
        /// </summary>
        private void openCameraSelectorDialog()
        {
            if (!_selectCamerasButton.IsVisible)
            {
                return;
            }

            if (_cameraSelectorDialog != null)
            {
                cameraSelectorDialogDispose();
                return;
            }

            bookmarkPrimitiveDialogDispose();
            cameraSelectorDialogDispose();

            // Locked cameras go to the check strategy only when an existing bookmark is edited;
            // for a new bookmark the strategy gets null together with the primary camera.
            var lockedCameras = Bookmark.IsEdit ? _lockedCameras.ToArray() : null;
            var selectorDialog = new CamerasSelectorDialog(ControlsFactory, ControlsFactory.CreateGraphicControlRenderer(),
                                                           new BookmarkDialogItemCheckStrategy(Bookmark.PrimaryCamera, lockedCameras));
            selectorDialog.CanSelectAllCamerasFromLayout = _linkedToVideoChannel;
            // Binding _cameraCollections means each change made in the selector raises
            // cameras_CollectionChanged, which rebuilds _cameras.
            selectorDialog.BindSelectedCameras(_cameraCollections);
            // Current names are passed as the initial selection, so reopening the selector shows
            // the choices made last time.
            selectorDialog.InitialSelectedCameras = Cameras;

            selectorDialog.Closed += cameraSelectorDialog_Closed;

            _cameraSelectorDialog = selectorDialog;
            _secondaryDialogController.Show(_cameraSelectorDialog);

            // Recorded after a successful open, so saveSettings can remember that the selector was
            // in use.
            LastSecondaryDialog = ESecondaryDialog.CameraSelection;
        }

        private void cameras_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // _cameras is replaced with a new list of adapter names. After the first change it no
            // longer shares storage with _lockedCameras, which keeps the cameras from Show.
            _cameras = new List<string>(_cameraCollections.Select(c => c.Name));
            setCamerasButtonText();
            // Apply is updated directly here, not through the sampled subject, because a camera
            // change is a single event, not a burst of keystrokes.
            updateDialogButtonsState();
            InvalidateLayout();
        }

        private void protectIndefinitelyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            updateRadioButtonState(_protectIndefinitelyRadioButton, _protectForRadioButton);
        }

        private void protectForRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            updateRadioButtonState(_protectForRadioButton, _protectIndefinitelyRadioButton);
        }

        /// <summary>
        /// Both radio handlers are detached while the other button is flipped, so that setting it
        /// does not fire its handler and bounce back. This keeps exactly one of the pair checked.
        /// </summary>
        private void updateRadioButtonState(RadioButton changedButton, RadioButton otherButton)
        {
            unsubscribeProtectCheckButtons();
            otherButton.IsChecked = !changedButton.IsChecked;
            updateProtectTimeEnabledState();
            subscribeProtectCheckButtons();
        }

        /// <summary>
        /// Skipped during Show, whose own updateProtectionExpires call and base layout handle it.
        /// Later, the expiry text is refreshed when the panel appears, and the chain is rebuilt
        /// because the panel enters or leaves it.
        /// </summary>
        private void _protectionExpiresInfo_VisibleChanged(object sender, EventArgs e)
        {
            if (_isSuspendEvents)
            {
                return;
            }

            if (_protectionExpiresInfo.IsVisible)
            {
                updateProtectionExpires();
            }

            UpdateConstraint();
        }

        private void _maxDurationHoursWarnInfo_SkinApplied(object sender, EventArgs e)
        {
            // The label container takes the warning panel's height, and the label is offset by the
            // panel's top text margin so both read at the same height.
            _labelMaxDurationHoursContainer.MinimumSize = new Size(0, _maxDurationHoursWarnInfo.Height);
            _labelMaxDurationHours.Location = new Point(0, _maxDurationHoursWarnInfo.SimpleButtonStyle.TextMargin.Top);
        }

        private void _maxDurationHoursWarnInfo_VisibleChanged(object sender, EventArgs e)
        {
            // The layout needs the separators made in OnSkinApplied, so visibility changes before
            // the skin is applied are ignored.
            if (!WasSkinApplied)
            {
                return;
            }

            UpdateConstraint();
        }
                        
        /// <summary>
        /// Unticking disables all retention sub-controls. Ticking re-enables only the radio
        /// buttons, and updateProtectTimeEnabledState then decides about the spin edit and label.
        /// </summary>
        private void protectCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_protectCheckBox.IsChecked)
            {
                _labelStorageDays.IsEnabled = _storageDaysSpinEdit.IsEnabled = _protectForRadioButton.IsEnabled = _protectIndefinitelyRadioButton.IsEnabled = false;
            }
            else
            {
                _protectForRadioButton.IsEnabled = _protectIndefinitelyRadioButton.IsEnabled = _protectCheckBox.IsEnabled;
            }

            updateProtectTimeEnabledState();
        }

        /// <summary>
        /// The day count is editable only when the protect box is enabled and ticked, the
        /// fixed-days option is selected, properties are not readonly and protection is supported.
        /// </summary>
        private void updateProtectTimeEnabledState()
        {
            bool isProtectionSupported = IsProtectionSupported();

            _labelStorageDays.IsEnabled = _storageDaysSpinEdit.IsEnabled = (_protectCheckBox.IsEnabled && _protectForRadioButton.IsChecked  && _protectCheckBox.IsChecked && !IsPropertiesReadonly) && isProtectionSupported;

            // When protection should be visible but is unsupported, the unsupported notice
            // replaces the expiry notice. Otherwise the expiry notice shows only for protection
            // with a fixed number of days.
            if(IsProtectVisible && !isProtectionSupported)
            {
                _protectionUnsupportedInfo.IsVisible = true;
                _protectionExpiresInfo.IsVisible = false;
            }
            else
            {
                _protectionUnsupportedInfo.IsVisible = false;
                _protectionExpiresInfo.IsVisible = IsProtectVisible && _protectForRadioButton.IsChecked && _protectCheckBox.IsChecked;
            }
        }

        private void updatePrimitiveDialogButtonState()
        {
            // The marker settings button exists only for dialogs linked to a video channel, so the
            // method returns early when createToolbar did not create it.
            if (_primitiveDialogButton == null)
            {
                return;
            }

            // A marker can be edited only after an area type is chosen. None keeps the button
            // disabled.
            _primitiveDialogButton.IsEnabled = _areaType != EAreaType.None && !IsPropertiesReadonly && _linkedToVideoChannel;
        }

        #region Video channel specific handlers 
        /// <summary>
        /// Each marker button maps to one area and primitive pair; the two mask buttons reuse the
        /// rectangle and ellipse primitives under the Mask area type.
        /// </summary>
        private void pointPrimitiveButton_Click(object sender, EventArgs e)
        {
            onPrimitiveButtonClick(sender, EAreaType.Area, EPrimitiveType.PtPoint);
        }

        private void rectanglePrimitiveButton_Click(object sender, EventArgs e)
        {
            onPrimitiveButtonClick(sender, EAreaType.Area, EPrimitiveType.PtRectangle);
        }

        private void ellipsePrimitiveButton_Click(object sender, EventArgs e)
        {
            onPrimitiveButtonClick(sender, EAreaType.Area, EPrimitiveType.PtEllipse);
        }

        private void rectangleMaskPrimitiveButton_Click(object sender, EventArgs e)
        {
            onPrimitiveButtonClick(sender, EAreaType.Mask, EPrimitiveType.PtRectangle);
        }

        private void ellipseMaskPrimitiveButton_Click(object sender, EventArgs e)
        {
            onPrimitiveButtonClick(sender, EAreaType.Mask, EPrimitiveType.PtEllipse);
        }
        #endregion Video channel specific handlers

        private bool isMaxDurationExceeded()
        {
            return false;
        }

        /// <summary>
        /// Raised for each notes edit and each category selection, without the 100 ms sampling that
        /// throttles the Apply button.
        /// </summary>
        private void onPreviewChanged()
        {
            PreviewChanged.Call(this);
        }

        private void subscribeProtectCheckButtons()
        {
            _protectForRadioButton.CheckedChanged += protectForRadioButton_CheckedChanged;
            _protectIndefinitelyRadioButton.CheckedChanged += protectIndefinitelyRadioButton_CheckedChanged;
        }

        private void unsubscribeProtectCheckButtons()
        {
            _protectForRadioButton.CheckedChanged -= protectForRadioButton_CheckedChanged;
            _protectIndefinitelyRadioButton.CheckedChanged -= protectIndefinitelyRadioButton_CheckedChanged;
        }

        /// <summary>
        /// Returns early when the camera button does not exist yet. Otherwise it shows the count of
        /// selected cameras, for example the format filled with 3 when three cameras are chosen.
        /// </summary>
        private void setCamerasButtonText()
        {
            if (_selectCamerasButton == null)
            {
                return;
            }

            _selectCamerasButton.Text = LabelStringResources.Global_SelectedCamerasFormat(Cameras.Length);
        }

        /// <summary>
        /// Runs in the constructor, before InitControls, so the marker, protection, camera and
        /// confidentiality controls are added to ContentPanel ahead of the category and notes
        /// controls.
        /// </summary>
        private void createToolbar()
        {
            if (_linkedToVideoChannel)
            {
                _primitiveDialogButton = CreateButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
                _primitiveDialogButton.Text = LabelStringResources.BookmarkDialog_MarkerSettings;
                _primitiveDialogButton.Padding = new global::System.Windows.Forms.Padding(5, 0, 5, 0);
                _primitiveDialogButton.Click += primitiveDialogButton_Click;
                // Starts hidden and disabled: UpdateControlsVisibility shows it when multi time
                // points are supported, and updatePrimitiveDialogButtonState enables it once an
                // area type is chosen.
                _primitiveDialogButton.IsVisible = false;
                _primitiveDialogButton.IsEnabled = false;
                ContentPanel.Controls.Add(_primitiveDialogButton);

                {
                    _primitiveLabel.Text = LabelStringResources.BookmarkDialog_Marker;
                    ContentPanel.Controls.Add(_primitiveLabel);

                    _pointPrimitiveButton = createPrimitiveButton(POINT_BUTTON_SKIN_ID, LabelStringResources.Bookmark_Geometry_Point, pointPrimitiveButton_Click, true);
                    _rectanglePrimitiveButton = createPrimitiveButton(SQUARE_BUTTON_SKIN_ID, LabelStringResources.Bookmark_Geometry_Rectangle, rectanglePrimitiveButton_Click, true);
                    _ellipsePrimitiveButton = createPrimitiveButton(ELLIPSE_BUTTON_SKIN_ID, LabelStringResources.Bookmark_Geometry_Ellipse, ellipsePrimitiveButton_Click, true);

                    // The mask buttons are created hidden; UpdateControlsVisibility shows them
                    // only when privacy masks are visible.
                    _rectangleMaskPrimitiveButton = createPrimitiveButton(MASK_SQUARE_BUTTON_SKIN_ID, LabelStringResources.Bookmark_Geometry_RectangleMask, rectangleMaskPrimitiveButton_Click, false);
                    _ellipseMaskPrimitiveButton = createPrimitiveButton(MASK_ELLIPSE_BUTTON_SKIN_ID, LabelStringResources.Bookmark_Geometry_EllipseMask, ellipseMaskPrimitiveButton_Click, false);

                    _primitiveButtons = new IToggleButton[]
                    {
                        _pointPrimitiveButton,
                        _rectanglePrimitiveButton,
                        _ellipsePrimitiveButton,
                        _rectangleMaskPrimitiveButton,
                        _ellipseMaskPrimitiveButton
                    };

                    // Every toggle gets the same skin sizing and relayout handlers, and all of
                    // them are added to the content panel whatever their initial visibility.
                    _primitiveButtons.ForEach(b =>
                    {
                        b.SkinApplied += button_SkinApplied;
                        b.CheckedChanged += primitiveButton_CheckedChanged;
                        ContentPanel.Controls.Add(b);
                    });
                }
            }


            // --- Protect ---
            {
                _protectCheckBox.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.BookmarkDialog_Protect;
                _protectCheckBox.CheckedChanged += protectCheckBox_CheckedChanged;

                _protectIndefinitelyRadioButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.BookmarkDialog_Protect_Indefinitely;
                // Protection starts with indefinite selected and every option disabled; Show later
                // enables them to match the bookmark and the domain settings.
                _protectIndefinitelyRadioButton.IsEnabled = false;
                _protectIndefinitelyRadioButton.IsChecked = true;

                _protectForRadioButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.BookmarkDialog_Protect_For;
                _protectForRadioButton.IsEnabled = false;

                // The radio handlers stay subscribed for the dialog's life, except briefly inside
                // updateRadioButtonState.
                subscribeProtectCheckButtons();

                _labelStorageDays.IsEnabled = false;

                // Limits 1..1024 with 30 days are only defaults until Show applies the domain
                // maximum and the bookmark or domain day count.
                _storageDaysSpinEdit.Min = 1;
                _storageDaysSpinEdit.Max = 1024;
                _storageDaysSpinEdit.Value = 30;
                _storageDaysSpinEdit.IsEnabled = false;
                _storageDaysSpinEdit.ValueChanged += storageDaysSpinEdit_ValueChanged;
            }
            // --- 

            // --- Cameras ---
            {
                // Uses the same skin as the marker settings button.
                _selectCamerasButton = CreateButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
                _selectCamerasButton.Padding = new global::System.Windows.Forms.Padding(5, 0, 5, 0);
                _selectCamerasButton.Click += camerasButton_Click;
                setCamerasButtonText();
                ContentPanel.Controls.Add(_selectCamerasButton);
            }
            // ---

            // --- Protected Bookmark prohibited owner's settings ---
            {
                // Users without confidential bookmark access never get the checkbox, so
                // IsConfidentially then reads an unticked checkbox that never entered the layout.
                if (_accessConfidentiallyBookmarks)
                {
                    _confidentiallyCheckBox.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.BookmarkDialog_Confidentional;

                    ContentPanel.Controls.Add(_confidentiallyCheckBox);
                }
            }
            // ---
        }

        /// <summary>
        /// Each change to the day count refreshes both the day suffix and the expiry date.
        /// </summary>
        private void storageDaysSpinEdit_ValueChanged(object sender, EventArgs e)
        {
            updateProtectionExpires();
        }

        /// <summary>
        /// Creates a skinned toggle button with a tooltip title, a click handler and an initial
        /// visibility; the caller adds it to the panel and wires its shared events.
        /// </summary>
        private IToggleButton createPrimitiveButton(string skinId, string toolTip, EventHandler clickHandler, bool isVisible)
        {
            IToggleButton button = ControlsFactory.CreateSimpleToggleButton(skinId);

            button.ToolTipInfo.Title = toolTip;

            button.Click += clickHandler;

            button.IsVisible = isVisible;

            return button;
        }

        /// <summary>
        /// Ignored during Show, so restoring toggle states does not send a selection back to the
        /// caller.
        /// </summary>
        private void onPrimitiveButtonClick(object sender, EAreaType areaType, EPrimitiveType primitiveType)
        {
            if (_isSuspendEvents)
            {
                return;
            }

            PrimitiveButtonClick.Call(sender, (areaType, primitiveType));
        }

        private void updateDialogButtonsState()
        {
            // Apply needs trimmed notes or at least one category, plus at least one camera. For
            // example, notes of "   " with no categories leave Apply disabled even with cameras
            // chosen.
            ApplyButton.IsEnabled = (!(Notes.Trim().IsNullOrEmpty() && !Categories.Any())) && Cameras.Length>0;

            if (IsTimeRangeAvailable())
            {
                // Missing settings show a maximum of 0 hours; the same text feeds both the plain
                // label and the warning panel.
                var maxDurationHours = Settings?.MaxDurationHours ?? 0;
                _labelMaxDurationHours.Text = _maxDurationHoursWarnInfo.InfoText = $"{ElementStringResources.BookmarkDialog_MaxDurationHours}: {maxDurationHours} {maxDurationHours.GetHourSuffix()}";

                if (isMaxDurationExceeded())
                {
                    ApplyButton.IsEnabled = false;
                }
            }

            // Cancel is re-enabled on every pass, so the user can always leave the dialog.
            CancelButton.IsEnabled = true;
        }

        private void bindSettingControls(IDomainBookmarkSettings settings)
        {
            _categoryComboBox.ItemSelected -= categoryComboBox_ItemSelected;
            // Removed categories are filtered out and the rest sorted by name. Each item shows the
            // name and carries the Id, and that Id is what Categories returns.
            _categoryComboBox.CreateItems(settings?.Categories?.Where(category => !category.Remove).OrderBy(category => category.Name)
                .Select(category => new ItemDescription()
                {
                    Text = category.Name,
                    Data = category.Id,
                    Checkable = true
                }).ToArray());
            _categoryComboBox.ItemSelected += categoryComboBox_ItemSelected;
        }

        /// <summary>
        /// Refreshes the day suffix each time but computes the expiry date only while its panel is
        /// visible.
        /// </summary>
        private void updateProtectionExpires()
        {
            _labelStorageDays.Text = StorageDays.GetDaySuffix();
            if (_protectionExpiresInfo.IsVisible)
            {
                // A new bookmark counts from now, and an existing one from its creation time
                // converted to local time.
                var creationTime = Bookmark.IsNew ? DateTime.Now : Bookmark.CreationTime.ToDateTime().ToLocalTime();
                // Drops sub-second ticks first. For example, a creation time of 10:15:30.750 with
                // 30 days gives 10:15:30 plus 2,592,000 seconds, the same clock time 30 days
                // later.
                var storageTime = creationTime.AddTicks(-(creationTime.Ticks % TimeSpan.TicksPerSecond));
                storageTime = storageTime.AddSeconds(Math.Floor(TimeSpan.FromDays(StorageDays).TotalSeconds));
                _protectionExpiresInfo.InfoText = $"{StringResources.BookmarkDialog_ProtectionExpires}: {storageTime.GetShortDateLongTimePreview()}";
            }
        }

        private bool hasVisibleCategories() => Settings?.Categories?.Any()==true;
       
        /// <summary>
        /// Returns the control that the next section attaches to. When the camera button is shown
        /// it also constrains the camera separator under it, so calling this has a layout side
        /// effect.
        /// </summary>
        private DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl getNorthEdgeAfterCameraSelector()
        {
            if (IsMultiCamerasSupported)
            {
                SetSeparatorConstraint(_selectCameraSeparator, _selectCamerasButton);
                return _selectCameraSeparator;
            }
            else if (!IsTimeRangeAvailable())
            {
                return ContentPanel;
            }
            else
            {
                IWidget separator = PeriodSeparator;
                return separator;
            }
        }

        private bool IsProtectionSupported()
        {
            return false;
        }

        /// <summary>
        /// Both fields are set to the same new list here. cameras_CollectionChanged later assigns
        /// _cameras a fresh list, leaving _lockedCameras with the cameras from Show.
        /// </summary>
        private void initCameras(string[] cameras)
        {
            _cameras = _lockedCameras = new List<string>(cameras);

            // The previous collection's handler is detached before a new empty collection replaces
            // it, so a collection left bound to an old selector cannot update this dialog.
            cleanupCameraCollections();

            _cameraCollections = new ObservableCollection<ICameraAdapter>();
            _cameraCollections.CollectionChanged += cameras_CollectionChanged;
            setCamerasButtonText();
        }

        /// <summary>
        /// Detaches the change handler and drops the reference; calling it with no collection does
        /// nothing.
        /// </summary>
        private void cleanupCameraCollections()
        {
            if (_cameraCollections == null)
            {
                return;
            }

            _cameraCollections.CollectionChanged -= cameras_CollectionChanged;
            _cameraCollections = null;
        }

        #region Settings
        /// <summary>
        /// Only values the user could actually change are written: the protection fields are stored
        /// only while their controls are enabled and visible, mirroring loadSettings.
        /// </summary>
        private void saveSettings()
        {
            processSettings(settings =>
                                       {
                                           settings.SelectedSecondaryDialog = LastSecondaryDialog;

                                           if (_protectCheckBox.IsEnabled)
                                           {
                                               if (_protectCheckBox.IsVisible && _protectCheckBox.IsCheckable)
                                               {
                                                   settings.IsProtect = IsProtect;
                                               }

                                               if (_protectIndefinitelyRadioButton.IsVisible && _protectIndefinitelyRadioButton.IsEnabled)
                                               {
                                                   settings.IsIndefinitely = IsRetentionIndefinitely;
                                               }

                                               if (_storageDaysSpinEdit.IsVisible)
                                               {
                                                   settings.StorageDays = StorageDays;
                                               }
                                           }

                                           if (_accessConfidentiallyBookmarks)
                                           {
                                               settings.IsConfidentially = IsConfidentially;
                                           }
                                       }, true);
        }

        /// <summary>
        /// Applies the same guards as saveSettings, so a remembered value only replaces controls
        /// the user could edit, and only for new, editable bookmarks.
        /// </summary>
        private void loadSettings()
        {
            processSettings(settings =>
                                       {
                                           LastSecondaryDialog = settings.SelectedSecondaryDialog;

                                           if (_protectCheckBox.IsEnabled)
                                           {
                                               if (_protectCheckBox.IsVisible && _protectCheckBox.IsCheckable)
                                               {
                                                   _protectCheckBox.IsChecked = settings.IsProtect;
                                               }

                                               if (_protectIndefinitelyRadioButton.IsVisible && _protectIndefinitelyRadioButton.IsEnabled)
                                               {
                                                   _protectIndefinitelyRadioButton.IsChecked = settings.IsIndefinitely;
                                               }

                                               if (_storageDaysSpinEdit.IsVisible)
                                               {
                                                   _storageDaysSpinEdit.Value = settings.StorageDays;
                                               }
                                           }

                                           if (_accessConfidentiallyBookmarks)
                                           {
                                               _confidentiallyCheckBox.IsChecked = settings.IsConfidentially;
                                           }
                                       }, false);
        }

        /// <summary>
        /// Remembered editor settings apply only to new bookmarks in editable dialogs; editing an
        /// existing bookmark neither reads nor writes them.
        /// </summary>
        private void processSettings(Action<IBookmarkEditorSettings> action, bool save)
        {
            if (IsPropertiesReadonly || !Bookmark.IsNew)
            {
                return;
            }

            IBusinessLayerProvider blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            if (blProvider == null)
            {
                return;
            }

            IBookmarkEditorSettings settings = blProvider.DialogSettings.BookmarkEditSettings;
            // The same settings object is used for loading and saving; only a save call persists
            // it through DialogSettings.Save.
            action(settings);

            if (save)
            {
                blProvider.DialogSettings.Save();
            }
        }
        #endregion Settings

    }
}
