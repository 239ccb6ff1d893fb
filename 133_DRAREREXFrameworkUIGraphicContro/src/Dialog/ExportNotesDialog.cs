/*
 * Drives a settings dialog for exporting recorded or live video, snapshots and notes from the
 * archive timeline. Export defaults arrive through SetExportSettings, the camera list is shared
 * through BindSelectedCameras, and track detectors arrive through SetShowPrivacyVideo. These
 * inputs control which formats, buttons and secondary dialogs the user can reach. Three secondary
 * dialogs (camera selector, advanced format settings and text overlay) are created on demand
 * through SecondaryDialogController. Their results are copied back into this dialog's public
 * properties when they close. InitControls must run before the setters and Bind methods, because
 * those touch controls created there. On apply, the output folder is checked or created and the
 * timeline selection is updated.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ObjectTree;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;

    public class ExportNotesDialog : BaseTimeRangeDialog, IExportNotesDialog
    {
        public const string SKIN_ID = "{BC364801-4AF2-4984-A40E-9B8FA0F7C7F4}";

        private const int CATEGORY_VERTICAL_MARGIN = 8;

        /// <summary>
        /// Labels are created by CreateLabel in InitControls, so they stay null until then; any
        /// member that touches them needs InitControls to have run.
        /// </summary>
        private Label _labelNotes;
        private Label _labelType;
        private Label _labelPassword;
        private Label _labelPath;
        private Label _labelSupervisorLogin;
        private Label _labelSupervisorPassword;
        private Label _labelPasswordRequired;
        private readonly MultilineTextBox _notes = new MultilineTextBox(true, true);
        private readonly TextBox _path = new TextBox(true, true);
        private readonly TextBox _password = new TextBox(true, true);
        private readonly TextBox _supervisorLogin = new TextBox(true, true);
        private readonly TextBox _supervisorPassword = new TextBox(true, true);
        private readonly Button _folder = new Button("Button.Folder", false, false, false, true);
        private readonly ComboBox _type = new ComboBox(null, null, null, null);
        private readonly CheckBox _checkAllInOne = new CheckBox("Button.CheckBox", null, false);
        
        /// <summary>
        /// The separators are created in OnSkinApplied, not InitControls. UpdateConstraint
        /// dereferences them, so it can only run after the skin is applied.
        /// </summary>
        private UniversalWidget _selectCameraSeparator;
        private UniversalWidget _textOverlaySeparator;
        private UniversalWidget _formatSeparator;
        private UniversalWidget _protectSeparator;
        private UniversalWidget _destinationSeparator;
        private UniversalWidget _supervisorSeparator;

        private ICompositeBackgroundButton _selectCamerasButton;
        private ICompositeBackgroundButton _advancedSettingsButton;
        private ICompositeBackgroundButton _textOverlaySettingsButton;
        private ICompositeBackgroundButton _printButton;

        /// <summary>
        /// Hosts whichever secondary dialog is open beside this one; GetLocationMinX reads its
        /// VisibleWidth.
        /// </summary>
        private readonly SecondaryDialogController _secondaryDialogController;

        /// <summary>
        /// Each of these three is non-null only while its secondary dialog is open. Its Closed
        /// handler disposes it and sets the field back to null, and the click handlers use that
        /// null to decide between open and close.
        /// </summary>
        private CamerasSelectorDialog _cameraSelectorDialog;
        private AdvancedFormatSettingsDialog _advancedSettingsDialog;
        private TextOverlaySettingsDialog _textOverlaySettingsDialog;

        private readonly IArchiveController _archiveController;

        /// <summary>
        /// Last computed availability of the all-in-one option. setAllInOneAvailability touches the
        /// checkbox only when this changes, so a user's uncheck survives camera or format changes
        /// that leave availability the same.
        /// </summary>
        private bool _isAllInOneAvailable = false;
        /// <summary>
        /// Stays null until SetShowPrivacyVideo supplies it. While it is null the advanced settings
        /// button stays disabled, and an empty list is passed to the advanced dialog instead.
        /// </summary>
        private IReadOnlyCollection<(ICameraAdapter, IList<IDetector>)> _trackDetectors;

        /// <summary>
        /// Backing field for the set-only IsPasswordRequired; setApplyButtonEnabled reads it.
        /// </summary>
        private bool _isPasswordRequired;
        /// <summary>
        /// Set in Show to the opposite of _isLive. It is handed to the text overlay dialog and
        /// decides whether the bookmark entity is removed from SubtitleCast.
        /// </summary>
        private bool _canExportBookmark;       

        public string VideoCodec { get; private set; } = string.Empty;
        public EQuality VideoCodecQuality { get; private set; } = EQuality.CNormal;
        /// <summary>
        /// The export speed multiplier. SetExportSettings maps a stored 0 to 1, so a zero speed
        /// from settings never reaches this property.
        /// </summary>
        public float Speed { get; private set; } = 1;

        public IReadOnlyCollection<string> TrackDetectors { get; private set; } = Array.Empty<string>();

        public SubtitleInfo SubtitleCast { get; private set; } = new SubtitleInfo();

        private readonly bool _confirmBySupervisor;
        /// <summary>
        /// The format family chosen by getAvailableExportFormats. UpdateConstraint compares it with
        /// exactly Snapshot to decide whether the select cameras row is laid out.
        /// </summary>
        private ExportFormats _formats;
        /// <summary>
        /// The collection is shared with the caller and with the camera selector dialog, not
        /// copied, so edits made anywhere raise selectedCameras_CollectionChanged here.
        /// </summary>
        private ObservableCollection<ICameraAdapter> _selectedCameras;

        private bool _isLive;
        /// <summary>
        /// Defaults to true. SetShowPrivacyVideo(false) also forces MaskingPrivacy to Apply, which
        /// makes ApplyMask true and InvertMask false.
        /// </summary>
        private bool _showPrivacyVideo = true;

        /// <summary>
        /// Info panel that shows the folder-creation message under the path box. Toggling its
        /// visibility triggers a relayout through invalidPath_VisibleChanged.
        /// </summary>
        private IInfoPanelView _invalidPath;

        public ExportNotesDialog(
            IArchiveController controller,
            IUIControlsFactory factory,
            IGraphicControlRenderer renderer,
            ESecondaryDialog secondaryDialog,
            bool confirmBySupervisor)
            : base(SKIN_ID, factory, renderer)
        {
            _archiveController = controller;
            _confirmBySupervisor = confirmBySupervisor;
            // The controller is bound to this dialog, and Dispose disposes it first.
            _secondaryDialogController = new SecondaryDialogController(this);
            Caption = StringResources.ExportSettingsEditor_Caption;
            // The secondary dialog passed in is remembered, so Show can reopen it, for example
            // when the caller recreates the export dialog with the value it last reported.
            LastSecondaryDialog = secondaryDialog;
        }
        public string Notes
        {
            get
            {
                return _notes.Text;
            }
            private set
            {
                _notes.Text = value;
            }
        }
        /// <summary>
        /// Writing this property also runs checkPath. As a result, SetExportSettings can create the
        /// folder on disk and show or hide the invalid-path panel before the dialog is even shown.
        /// </summary>
        public string OutputPath
        {
            get
            {
                return _path.Text;
            }
            private set
            {
                _path.Text = value;
                checkPath(OutputPath);
            }
        }
        public string Password
        {
            get
            {
                return _password.Text;
            }
        }
        /// <summary>
        /// Set-only. It updates the asterisk label and the apply button only when the value
        /// actually changes, so repeated assignments of the same value cost nothing.
        /// </summary>
        public bool IsPasswordRequired
        {
            set
            {
                if (_isPasswordRequired != value)
                {
                    _isPasswordRequired = value;
                    _labelPasswordRequired.IsVisible = _isPasswordRequired;
                    setApplyButtonEnabled();
                }
            }
        }
        public EResolution VideoResolution { get; private set; }
        public EFrameFrequency FrameFrequency { get; private set; }
        public int MaxFileSizeInMb { get; private set; }
        public float Fps { get; private set; }
        /// <summary>
        /// True only when the box is checked and more than one camera is selected. Checked with a
        /// single camera yields false.
        /// </summary>
        public bool AllInOne => _checkAllInOne.IsChecked && _selectedCameras.Count > 1;

        public EOutputFormat OutputFormat { get; private set; }
        public bool AddPlayer { get; private set; }
        public bool IncludeAudio { get; private set; }
        public bool AddBookmarkMarkers { get; private set; }

        /// <summary>
        /// Worked cases: if privacy video is hidden, the result is true whatever MaskingPrivacy
        /// holds. If it is shown, the result is true for Apply and ApplyAndInvert and false for
        /// NotApply.
        /// </summary>
        public bool ApplyMask => !_showPrivacyVideo || MaskingPrivacy != DRAREREX.BusinessLayer.Contracts.Configuration.MaskingPrivacy.NotApply;

        /// <summary>
        /// Inversion needs privacy video to be shown and ApplyAndInvert to be chosen. With privacy
        /// video hidden, MaskingPrivacy is forced to Apply, so this is false.
        /// </summary>
        public bool InvertMask => _showPrivacyVideo && MaskingPrivacy == DRAREREX.BusinessLayer.Contracts.Configuration.MaskingPrivacy.ApplyAndInvert;

        public string SupervisorLogin
        {
            get
            {
                return _supervisorLogin.Text;
            }
        }

        public string SupervisorPassword
        {
            get
            {
                return _supervisorPassword.Text;
            }
        }
        public MaskingPrivacy MaskingPrivacy { get; private set; }

        public event EventHandler MaskingPrivacyChanged;

        public bool IsPrintRequested { get; private set; }

        public Font TextFont { get; private set; }

        public Color TextColor { get; private set; }

        public Color TextBackgroundColor { get; private set; }

        public ESecondaryDialog LastSecondaryDialog { get; private set; }

        public IBaseExportSettings ExportSettings { get; private set; }

        /// <summary>
        /// Any earlier collection is detached first, so only one collection's CollectionChanged
        /// ever reaches this dialog. Every camera-dependent button and the all-in-one state are
        /// then refreshed right away. The same refreshes run on each later collection change.
        /// </summary>
        public void BindSelectedCameras(ObservableCollection<ICameraAdapter> selectedCameras)
        {
            unbindSelectedCameras();
            _selectedCameras = selectedCameras;
            _selectedCameras.CollectionChanged += selectedCameras_CollectionChanged;
            updateSelectedCamerasButton();
            setApplyButtonEnabled();
            setPrintButtonEnabled();
            setAdvancedFormatButtonEnabled();
            setTitleButtonEnabled();
            setAllInOneAvailability();
        }

        /// <summary>
        /// Both time pickers receive the same per-camera archive sources. The asynchronous loads
        /// are started here without waiting for them to finish.
        /// </summary>
        public void SetTimePickerSource(IDictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>> sources)
        {
            TimeBeginPicker.SetSourceAsync(sources);
            TimeEndPicker.SetSourceAsync(sources);
        }

        /// <summary>
        /// The order matters. _isLive must be stored before the formats are computed, and the
        /// format list is built before OutputPath runs its folder check. The password is required
        /// whenever the main domain lacks permission for unprotected export. The time range is
        /// cleared, and the advanced button is hidden for live export. Codec, size, speed and
        /// masking values are loaded only when the settings object is an IExportUserSettings;
        /// otherwise the current values stay. Text overlay values are always taken from the
        /// settings.
        /// </summary>
        public void SetExportSettings(IBaseExportSettings exportSettings, bool isLive, bool videoOnly)
        {
            ExportSettings = exportSettings;
            _isLive = isLive;
            var exportFormats = getAvailableExportFormats(isLive, videoOnly);
            setExportFormats(exportFormats, exportSettings.OutputFormat);
            Notes = string.Empty;
            OutputPath = exportSettings.OutputPath;
            IsPasswordRequired = !SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessAllowUnprotectedExport);
            TimeRange = TimeRange.Empty;
            _advancedSettingsButton.IsVisible = !_isLive;
            if (exportSettings is DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IExportUserSettings exportUserSettings)
            {
                MaxFileSizeInMb = exportUserSettings.MaxFileSizeInMb;
                Fps = exportUserSettings.Fps;
                // A stored speed of 0 would stall playback-rate maths, so it falls back to 1×; for
                // example 0 becomes 1 and 2 stays 2.
                Speed = exportUserSettings.Speed == 0 ? 1 : exportUserSettings.Speed;
                FrameFrequency = exportUserSettings.FrameFrequency;
                AddPlayer = exportUserSettings.AddPlayer;
                IncludeAudio = exportUserSettings.IncludeAudio;
                AddBookmarkMarkers = exportUserSettings.AddBookmarkMarkers;
                VideoCodec = exportUserSettings.VideoCodec;
                VideoCodecQuality = exportUserSettings.VideoCodecQuality;
                VideoResolution = exportUserSettings.VideoResolution;
                MaskingPrivacy = exportUserSettings.MaskingPrivacy;
            }
            // A new SubtitleInfo is built from the stored one, so edits made through the dialog
            // act on that new object and leave the settings object's value unchanged.
            SubtitleCast = new SubtitleInfo(exportSettings.SubtitleCast);
            TextFont = exportSettings.TextFont;
            TextColor = exportSettings.TextColor;
            TextBackgroundColor = exportSettings.TextBackgroundColor;
        }

        /// <summary>
        /// Rebuilds the format combo from the flags. Video adds MKV, MP4, AVI and, except under
        /// Unix, EXE. Snapshot adds JPG and PDF. Any format whose display text is listed in
        /// OemUiTuning.HiddenExportFormats is left out.
        /// </summary>
        private void setExportFormats(ExportFormats formats, EOutputFormat outputFormat)
        {
            _formats = formats;
            OutputFormat = outputFormat;
            // The select cameras button is hidden only when the flags equal Snapshot alone; with
            // All it stays visible.
            _selectCamerasButton.IsVisible = formats != ExportFormats.Snapshot;

            // The handler is detached while the items are rebuilt and re-attached before
            // SelectedData is set. Any selection event raised during CreateItems is therefore
            // ignored, while one raised by the final assignment reaches type_ItemSelected.
            _type.ItemSelected -= type_ItemSelected;
            var items = new List<ItemDescription>();
            if (formats.HasFlag(ExportFormats.Video))
            {
                if (!OemUiTuning.HiddenExportFormats.Contains(ExportFormat.MKV.Text))
                    items.Add(new ItemDescription(ExportFormat.MKV.Text, ExportFormat.MKV.Format));
                if (!OemUiTuning.HiddenExportFormats.Contains(ExportFormat.MP4.Text))
                    items.Add(new ItemDescription(ExportFormat.MP4.Text, ExportFormat.MP4.Format));
                if (!OemUiTuning.HiddenExportFormats.Contains(ExportFormat.AVI.Text))
                    items.Add(new ItemDescription(ExportFormat.AVI.Text, ExportFormat.AVI.Format));
                if (!PortabilityUtils.IsRunUnderUnix
                 && !OemUiTuning.HiddenExportFormats.Contains(ExportFormat.EXE.Text))
                    items.Add(new ItemDescription(ExportFormat.EXE.Text, ExportFormat.EXE.Format));
            }
            if (formats.HasFlag(ExportFormats.Snapshot))
            {
                if (!OemUiTuning.HiddenExportFormats.Contains(ExportFormat.JPG.Text))
                    items.Add(new ItemDescription(ExportFormat.JPG.Text, ExportFormat.JPG.Format));
                if (!OemUiTuning.HiddenExportFormats.Contains(ExportFormat.PDF.Text))
                    items.Add(new ItemDescription(ExportFormat.PDF.Text, ExportFormat.PDF.Format));
            }
            _type.CreateItems(items);
            _type.ItemSelected += type_ItemSelected;
            _type.SelectedData = OutputFormat;
        }

        /// <summary>
        /// Stores the detectors and the privacy flag. If the advanced dialog is already open, it is
        /// updated at once; otherwise the values are applied when it is next created.
        /// </summary>
        public void SetShowPrivacyVideo(bool showPrivacyVideo, IReadOnlyCollection<(ICameraAdapter, IList<IDetector>)> trackDetectors)
        {
            _trackDetectors = trackDetectors;
            _showPrivacyVideo = showPrivacyVideo;
            if (!showPrivacyVideo)
            {
                MaskingPrivacy = BusinessLayer.Contracts.Configuration.MaskingPrivacy.Apply;
            }

            if (_advancedSettingsDialog != null)
            {
                setShowPrivacyVideo(_advancedSettingsDialog);
            }
        }

        /// <summary>
        /// Resets the per-session inputs (supervisor credentials, notes and print flag) on every
        /// show. The supervisor row is visible only when supervisor confirmation was requested in
        /// the constructor.
        /// </summary>
        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            _supervisorLogin.Text = string.Empty;
            _supervisorPassword.Text = string.Empty;
            Notes = string.Empty;
            IsPrintRequested = false;
            _supervisorLogin.IsVisible = _supervisorPassword.IsVisible = _labelSupervisorLogin.IsVisible = _labelSupervisorPassword.IsVisible
                = _confirmBySupervisor;
            _canExportBookmark = !_isLive;

            // No time range is available in live mode, or when the base class rules it out. In
            // that case the camera selector is hidden, and in live mode the bookmark entity is
            // dropped from the text overlay.
            if (!IsTimeRangeAvailable())
            {
                if (!_canExportBookmark)
                {
                    SubtitleCast.Details.Remove(SubtitleInfo.Types.EEntity.SeBookmark);
                }
                _selectCamerasButton.IsVisible = false;
            }

            base.Show(rootPane, alignment, location);

            // The secondary dialog recorded last is reopened once this dialog is shown. Advanced
            // settings are skipped in live mode, and the camera selector only opens if its button
            // is still visible.
            switch (LastSecondaryDialog)
            {
                case ESecondaryDialog.AdvancedSettings:
                    if (!_isLive)
                    {
                        openAdvancedFormatSettingsDialog();
                    }
                    break;
                case ESecondaryDialog.TextOverlay:
                    openTextOverlaySettingsDialog();
                    break;
                case ESecondaryDialog.SelectCameras:
                    if (_selectCamerasButton.IsVisible)
                    {
                        openCameraSelectorDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Secondary dialogs are disposed and their fields cleared before the camera collection is
        /// detached and the base is disposed.
        /// </summary>
        public override void Dispose()
        {
            _secondaryDialogController.Dispose();

            _cameraSelectorDialog?.Dispose();
            _cameraSelectorDialog = null;

            _advancedSettingsDialog?.Dispose();
            _advancedSettingsDialog = null;

            _textOverlaySettingsDialog?.Dispose();
            _textOverlaySettingsDialog = null;

            unbindSelectedCameras();

            base.Dispose();
        }

        /// <summary>
        /// Detaching the handler keeps a caller-owned collection from holding this dialog alive and
        /// calling into it after disposal.
        /// </summary>
        private void unbindSelectedCameras()
        {
            if (_selectedCameras == null)
            {
                return;
            }

            _selectedCameras.CollectionChanged -= selectedCameras_CollectionChanged;
            _selectedCameras = null;
        }

        /// <summary>
        /// The dialog's leftmost placement is bounded by the width the secondary dialog controller
        /// reports as visible.
        /// </summary>
        protected override int GetLocationMinX()
        {
            return _secondaryDialogController.VisibleWidth;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // The separators are made only after the base has applied the skin; UpdateConstraint
            // depends on them existing.
            _selectCameraSeparator = CreateSeparator();
            _textOverlaySeparator = CreateSeparator();
            _formatSeparator = CreateSeparator();
            _protectSeparator = CreateSeparator();
            _destinationSeparator = CreateSeparator();
            _supervisorSeparator = CreateSeparator();

            _notes.RequestFocus();
        }

        protected override bool IsTimeRangeAvailable()
        {
            // Live export never offers a time range, whatever the base class would allow.
            return !_isLive && base.IsTimeRangeAvailable();
        }

        /// <summary>
        /// Mirrors the dialog's TimeRange onto the timeline selection. It then repositions the
        /// archive cursor with an offset computed by TimeRange.OneThirdToEnd from the visible
        /// timeline span.
        /// </summary>
        protected override void SetArchiveCursorPositionParameters(DateTime cursor)
        {
            base.SetArchiveCursorPositionParameters(cursor);
            _archiveController.SelectionManager.SetSelection(TimeRange);
            var offsetAfterCursor = TimeRange.OneThirdToEnd(_archiveController.ArchivePanel.Timeline.Range.Span, cursor);
            _archiveController.ArchivePanel
                .SetCursorPositionParameters(cursor, offsetAfterCursor, _archiveController.ArchivePanel.Timeline.Selection, true);
        }

        /// <summary>
        /// Creates and wires the content controls. The order in which they are added does not set
        /// their positions; UpdateConstraint does that. The camera, text overlay and advanced
        /// buttons share one button skin and a 5-pixel horizontal padding.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();

            ApplyButton.Text = StringResources.ArchiveExportNotes_ExportButton_Text;

            _selectCamerasButton = CreateButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
            _selectCamerasButton.Padding = new Padding(5, 0, 5, 0);
            _selectCamerasButton.Click += selectedCamerasButton_Click;
            ContentPanel.Controls.Add(_selectCamerasButton);

            _printButton = CreateButton();
            _printButton.Text = StringResources.ExportNotesDialog_Print;
            _printButton.Padding = new Padding(5, 0, 5, 0);
            _printButton.Click += printButton_Click;
            ContentPanel.Controls.Add(_printButton);

            _labelNotes = CreateLabel(StringResources.Global_Comment);
            _labelType = CreateLabel(StringResources.ArchiveExportNotes_ExportNotesDialog_Format);
            _labelPath = CreateLabel(StringResources.ArchiveExportNotes_ExportNotesDialog_Path);
            _labelPassword = CreateLabel(StringResources.ArchiveExportNotes_ExportNotesDialog_Password);
            _labelSupervisorLogin = CreateLabel(StringResources.ArchiveExportNotes_ExportNotesDialog_Supervisor);
            _labelSupervisorPassword = CreateLabel(StringResources.ArchiveExportNotes_ExportNotesDialog_Password);
            _labelPasswordRequired = CreateLabel("*");
            _labelPasswordRequired.IsVisible = false;

            _checkAllInOne.Text = StringResources.ArchiveExportNotes_ExportNotesDialog_AllInOne;
            // Starts disabled; setAllInOneAvailability enables it once more than one camera is
            // selected and a non-snapshot format is chosen.
            _checkAllInOne.IsEnabled = false;
            ContentPanel.Controls.Add(_checkAllInOne);

            _notes.FixedSize = new Size(0, 60);
            ContentPanel.Controls.Add(_notes);

            _textOverlaySettingsButton = CreateButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
            _textOverlaySettingsButton.Text = StringResources.ExportNotesDialog_TextOverlaySettings;
            _textOverlaySettingsButton.Padding = new Padding(5, 0, 5, 0);
            _textOverlaySettingsButton.Click += textOverlaySettingsButton_Click;
            ContentPanel.Controls.Add(_textOverlaySettingsButton);

            _type.ItemSelected += type_ItemSelected;
            _type.ReadOnly = true;
            _type.NeedSelection = true;
            // Sized from its box and drop-down images, as the escalate dialog's combos.
            _type.AutoSize = true;
            ContentPanel.Controls.Add(_type);

            _advancedSettingsButton = CreateButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
            _advancedSettingsButton.Text = StringResources.ExportNotesDialog_AdvancedFormatSettings;
            _advancedSettingsButton.Padding = new Padding(5, 0, 5, 0);
            _advancedSettingsButton.Click += advancedSettingsButton_Click;
            ContentPanel.Controls.Add(_advancedSettingsButton);

            _password.UseSystemPasswordChar = true;
            // Typing a password re-evaluates the apply button, which needs a non-empty password
            // while one is required.
            _password.TextChanged += (s, e) => setApplyButtonEnabled();
            ContentPanel.Controls.Add(_password);

            // Editing the path only hides the error panel; the folder is checked again on apply or
            // when OutputPath is assigned.
            _path.TextChanged += (o, e) => resetInvalidPathCheck();
            ContentPanel.Controls.Add(_path);

            _folder.Click += pathButton_Click;
            ContentPanel.Controls.Add(_folder);

            ContentPanel.Controls.Add(_supervisorLogin);
            ContentPanel.Controls.Add(_supervisorPassword);

            _supervisorPassword.UseSystemPasswordChar = true;
            // The login and password boxes get a fixed 80×20 size so they fit side by side in one
            // row with their labels.
            _supervisorPassword.Size = _supervisorLogin.Size = new Size(80, 20);

            // Created hidden. checkPath shows it when the folder cannot be created, and
            // UpdateConstraint then fills in the message and places it under the path.
            _invalidPath = ControlsFactory.CreateInfoMultiLinePreview("{18217D9D-BA59-411E-A84A-59AF93D8799C}");
            _invalidPath.IsVisible = false;
            _invalidPath.VisibleChanged += invalidPath_VisibleChanged;
            ContentPanel.Controls.Add(_invalidPath);
        }

        /// <summary>
        /// Showing or hiding the path error changes the layout. Before the skin is applied, the
        /// separators UpdateConstraint uses do not exist yet, so the relayout is skipped.
        /// </summary>
        private void invalidPath_VisibleChanged(object sender, EventArgs e)
        {
            if (!WasSkinApplied)
                return;

            UpdateConstraint();
        }

        /// <summary>
        /// Needs a bound collection. With no cameras the button is disabled and its label uses a
        /// different resource string in place of the count; for example, three cameras give the
        /// format filled with "3".
        /// </summary>
        private void updateSelectedCamerasButton()
        {
            bool isSelectedCameraAvailable = _selectedCameras.Any();
            _selectCamerasButton.IsEnabled = isSelectedCameraAvailable;
            _selectCamerasButton.Text = StringResources.Global_SelectedCamerasFormat(isSelectedCameraAvailable ? _selectedCameras.Count.ToString() : StringResources.DetectorEventInfoControl_SnapshotLoadingStatus);
        }

        /// <summary>
        /// After the user confirms a time in a picker, the chosen range is copied onto the archive
        /// timeline selection.
        /// </summary>
        protected override void OnTimePickerOkClick(object sender)
        {
            base.OnTimePickerOkClick(sender);
            _archiveController.SelectionManager.SetSelection(TimeRange);
        }

        /// <summary>
        /// Rebuilds the entire layout as one top-to-bottom chain. Each block is attached 8 pixels
        /// below the separator that ends the previous block. Old constraints are discarded first,
        /// so repeated calls do not stack up. Optional blocks (period and camera selector, advanced
        /// settings, invalid path, supervisor row) are skipped by re-anchoring the next block to
        /// whatever came last.
        /// </summary>
        protected override void UpdateConstraint()
        {
            ContentPanelLayout.DiscardConstraints();
            // Hidden up front and shown again only in the branch that lays out the camera
            // selector, so it never lingers after the selector row is dropped.
            _selectCameraSeparator.IsVisible = false;
            if (IsTimeRangeAvailable())
            {
                SetPeriodConstraint();
                if (_formats != ExportFormats.Snapshot)
                {
                    ContentPanelLayout.SetConstraint(Edge.Left, _selectCamerasButton, 0, Edge.Left, ContentPanel);
                    ContentPanelLayout.SetConstraint(Edge.Top, _selectCamerasButton, 8, Edge.Bottom, PeriodSeparator);
                    SetSeparatorConstraint(_selectCameraSeparator, _selectCamerasButton, 5);
                    ContentPanelLayout.SetConstraint(Edge.Top, _labelNotes, 8, Edge.Bottom, _selectCameraSeparator);
                    _selectCameraSeparator.IsVisible = true;
                }
                else
                {
                    ContentPanelLayout.SetConstraint(Edge.Top, _labelNotes, 8, Edge.Bottom, PeriodSeparator);
                }
            }
            else
            {
                // Without a time range, the notes label moves to the top of the content panel, 8
                // pixels down.
                ContentPanelLayout.SetConstraint(Edge.Top, _labelNotes, 8, Edge.Top, ContentPanel);
            }
            ContentPanelLayout.SetConstraint(Edge.Left, _labelNotes, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _notes, 5, Edge.Bottom, _labelNotes);
            ContentPanelLayout.SetConstraint(Edge.Left, _notes, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _notes, 0, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _textOverlaySettingsButton, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _textOverlaySettingsButton, 8, Edge.Bottom, _notes);
            SetSeparatorConstraint(_textOverlaySeparator, _textOverlaySettingsButton, 5);
            ContentPanelLayout.SetConstraint(Edge.Top, _labelType, 8, Edge.Bottom, _textOverlaySeparator);
            ContentPanelLayout.SetConstraint(Edge.Left, _labelType, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _type, 5, Edge.Bottom, _labelType);
            ContentPanelLayout.SetConstraint(Edge.Left, _type, 0, Edge.Left, ContentPanel);
            // The combo's right edge is tied to the panel's horizontal centre, so it spans the
            // left half of the dialog; the password box below does the same.
            ContentPanelLayout.SetConstraint(Edge.Right, _type, 0, Edge.HorizontalCenter, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _checkAllInOne, 5, Edge.Bottom, _type);
            ContentPanelLayout.SetConstraint(Edge.Left, _checkAllInOne, 0, Edge.Left, ContentPanel);
            // Tracks the lowest control placed so far. The next separator goes under whichever of
            // the all-in-one checkbox or the advanced button ends up last.
            IGraphicControl lastObject = _checkAllInOne;
            if (!_isLive)
            {
                ContentPanelLayout.SetConstraint(Edge.Left, _advancedSettingsButton, 0, Edge.Left, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top, _advancedSettingsButton, 8, Edge.Bottom, lastObject);
                lastObject = _advancedSettingsButton;
            }
            SetSeparatorConstraint(_formatSeparator, lastObject, 5);
            ContentPanelLayout.SetConstraint(Edge.Top, _labelPassword, 8, Edge.Bottom, _formatSeparator);
            ContentPanelLayout.SetConstraint(Edge.Left, _labelPassword, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _password, 5, Edge.Bottom, _labelPassword);
            ContentPanelLayout.SetConstraint(Edge.Left, _password, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _password, 0, Edge.HorizontalCenter, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _labelPasswordRequired, 0, Edge.Top, _labelPassword);
            ContentPanelLayout.SetConstraint(Edge.Left, _labelPasswordRequired, 0, Edge.Right, _labelPassword);
            SetSeparatorConstraint(_protectSeparator, _password, 5);
            ContentPanelLayout.SetConstraint(Edge.Top, _labelPath, 8, Edge.Bottom, _protectSeparator);
            ContentPanelLayout.SetConstraint(Edge.Left, _labelPath, 0, Edge.Left, ContentPanel);
            // The folder button is pinned to the panel's right edge and aligned with the path box
            // top, and the path box stretches up to the button's left edge.
            ContentPanelLayout.SetConstraint(Edge.Top, _folder, 0, Edge.Top, _path);
            ContentPanelLayout.SetConstraint(Edge.Right, _folder, 0, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _path, 5, Edge.Bottom, _labelPath);
            ContentPanelLayout.SetConstraint(Edge.Left, _path, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _path, 0, Edge.Left, _folder);
            lastObject = _path;
            if (_invalidPath.IsVisible)
            {
                // The message is rebuilt here on every layout, so it always quotes the current
                // OutputPath.
                _invalidPath.InfoText = StringResources.ExportExecutor_TryCreateExportDirectory + " " + OutputPath;
                ContentPanelLayout.SetConstraint(Edge.Top, _invalidPath, 5, Edge.Bottom, _path);
                ContentPanelLayout.SetConstraint(Edge.Left, _invalidPath, 0, Edge.Left, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right, _invalidPath, 0, Edge.Right, ContentPanel);
                lastObject = _invalidPath;
            }
            SetSeparatorConstraint(_destinationSeparator, lastObject, 5);
            // The bottom buttons attach to this separator, or to the supervisor separator when
            // that row is shown.
            var lastUniversal = _destinationSeparator;
            if (_confirmBySupervisor)
            {
                ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelSupervisorLogin, 0, Edge.VerticalCenter, _supervisorLogin);
                ContentPanelLayout.SetConstraint(Edge.Left, _labelSupervisorLogin, 0, Edge.Left, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top, _supervisorLogin, 5, Edge.Bottom, lastUniversal);
                ContentPanelLayout.SetConstraint(Edge.Left, _supervisorLogin, 2, Edge.Right, _labelSupervisorLogin);
                ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelSupervisorPassword, 0, Edge.VerticalCenter, _supervisorPassword);
                ContentPanelLayout.SetConstraint(Edge.Left, _labelSupervisorPassword, 10, Edge.Right, _supervisorLogin);
                ContentPanelLayout.SetConstraint(Edge.Top, _supervisorPassword, 5, Edge.Bottom, lastUniversal);
                ContentPanelLayout.SetConstraint(Edge.Left, _supervisorPassword, 2, Edge.Right, _labelSupervisorPassword);
                SetSeparatorConstraint(_supervisorSeparator, _supervisorPassword, 5);
                lastUniversal = _supervisorSeparator;
            }
            _supervisorSeparator.IsVisible = _confirmBySupervisor;
            ContentPanelLayout.SetConstraint(Edge.Top, _printButton, 8, Edge.Bottom, lastUniversal);
            ContentPanelLayout.SetConstraint(Edge.Left, _printButton, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, CancelButton, 8, Edge.Bottom, lastUniversal);
            ContentPanelLayout.SetConstraint(Edge.Right, CancelButton, 0, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, ApplyButton, 8, Edge.Bottom, lastUniversal);
            // A margin of -5 against the cancel button's left edge leaves a 5-pixel gap between
            // apply and cancel.
            ContentPanelLayout.SetConstraint(Edge.Right, ApplyButton, -5, Edge.Left, CancelButton);
        }

        /// <summary>
        /// The output folder is checked, and if needed created, before the base apply runs. If that
        /// fails, the dialog stays open with the path error visible. Afterwards the timeline
        /// selection is cleared unless the UI options ask to preserve it.
        /// </summary>
        protected override void ApplyButtonClicked()
        {
            if (!checkPath(OutputPath))
            {
                return;
            }
            base.ApplyButtonClicked();
            if (!ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.PreserveTimelineRangeAfterActions)
            {
                _archiveController.SelectionManager.SetSelection(TimeRange.Empty);
            }
        }

        /// <summary>
        /// Worked case: going from 1 to 3 cameras with MP4 selected turns availability on, so the
        /// box becomes both enabled and checked. Switching the format to JPG afterwards turns it
        /// off, and the box is then unchecked and disabled. With no bound collection, the
        /// null-conditional count compares false.
        /// </summary>
        private void setAllInOneAvailability()
        {
            var newValue = _selectedCameras?.Count > 1 && !OutputFormat.IsSnapshot();
            if (_isAllInOneAvailable == newValue)
                return;

            _isAllInOneAvailable = newValue;
            _checkAllInOne.IsEnabled = _checkAllInOne.IsChecked = _isAllInOneAvailable;
        }

        /// <summary>
        /// Runs for every add, remove or reset in the shared camera list, including edits made
        /// inside the camera selector. It refreshes each camera-dependent control, updates
        /// microphone access in an open advanced dialog and invalidates the layout.
        /// </summary>
        private void selectedCameras_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            updateSelectedCamerasButton();
            setApplyButtonEnabled();
            setPrintButtonEnabled();
            setAdvancedFormatButtonEnabled();
            setTitleButtonEnabled();
            setAllInOneAvailability();
            setMicrophoneAccess(_advancedSettingsDialog);
            InvalidateLayout();
        }

        /// <summary>
        /// The browser opens on the current path text. A chosen folder is written straight into the
        /// text box, which fires TextChanged and hides the path error. The folder itself is not
        /// checked until apply.
        /// </summary>
        private void pathButton_Click(object o, EventArgs e)
        {
            using (var browserDialog = new FolderBrowserDialog())
            {
                browserDialog.SelectedPath = _path.Text;
                if (browserDialog.ShowDialog() == DialogResult.OK)
                {
                    _path.Text = browserDialog.SelectedPath;
                } 
            }
        }

        /// <summary>
        /// The three button handlers act as toggles: a click closes the dialog if it is open and
        /// otherwise opens it. Closing goes through the Closed handler, which copies the results
        /// back and clears the field.
        /// </summary>
        private void textOverlaySettingsButton_Click(object sender, EventArgs e)
        {
            if (_textOverlaySettingsDialog != null)
            {
                _textOverlaySettingsDialog.Close();
            }
            else
            {
                openTextOverlaySettingsDialog();
            }
        }

        private void advancedSettingsButton_Click(object sender, EventArgs e)
        {
            if (_advancedSettingsDialog != null)
            {
                _advancedSettingsDialog.Close();
            }
            else
            {
                openAdvancedFormatSettingsDialog();
            }
        }

        private void selectedCamerasButton_Click(object sender, EventArgs e)
        {
            if (_cameraSelectorDialog != null)
            {
                _cameraSelectorDialog.Close();
            }
            else
            {
                openCameraSelectorDialog();
            }
        }

        /// <summary>
        /// The controller receives the dialog built by the given factory method and takes charge of
        /// showing it.
        /// </summary>
        private void createExtraSettingsDialog(Func<ISecondaryDialog> creator)
        {
            _secondaryDialogController.Show(creator.Invoke());
        }

        private void openCameraSelectorDialog()
        {
            // Each open method records which secondary dialog is active before creating it, so
            // Show can restore it later.
            LastSecondaryDialog = ESecondaryDialog.SelectCameras;
            createExtraSettingsDialog(createCamerasSelectorDialog);
        }

        private void openAdvancedFormatSettingsDialog()
        {
            LastSecondaryDialog = ESecondaryDialog.AdvancedSettings;
            createExtraSettingsDialog(createAdvancesFormatSettingsDialog);
        }

        private void openTextOverlaySettingsDialog()
        {
            LastSecondaryDialog = ESecondaryDialog.TextOverlay;
            createExtraSettingsDialog(createTextOverlaySettingsDialog);
        }

        private ISecondaryDialog createCamerasSelectorDialog()
        {
            // A single selected camera is handed to the check strategy; with zero or several
            // selected, it receives null.
            var singleSelectedCamera = _selectedCameras.Count == 1 ? _selectedCameras.First() : null;
            var camerasSelectorDialog = new CamerasSelectorDialog(ControlsFactory, ControlsFactory.CreateGraphicControlRenderer(), new ExportDialogItemCheckStrategy(singleSelectedCamera));
            // On close the selector is disposed and forgotten. No result needs copying, because it
            // edited the shared collection directly.
            camerasSelectorDialog.Closed += (s, e) =>
            {
                camerasSelectorDialog.Dispose();
                _cameraSelectorDialog = null;
                resetLastSecondaryDialog();
            };
            camerasSelectorDialog.BindSelectedCameras(_selectedCameras);
            _cameraSelectorDialog = camerasSelectorDialog;
            return camerasSelectorDialog;
        }

        /// <summary>
        /// Masking changes are relayed to this dialog as soon as the advanced dialog raises them,
        /// firing this dialog's MaskingPrivacyChanged. The other settings are copied back only when
        /// it closes. Its initial state comes from the current properties, and the output format is
        /// set only if the combo currently holds an EOutputFormat.
        /// </summary>
        private ISecondaryDialog createAdvancesFormatSettingsDialog()
        {
            var advancedSettingsDialog = new AdvancedFormatSettingsDialog(ControlsFactory, ControlsFactory.CreateGraphicControlRenderer());
            advancedSettingsDialog.MaskingPrivacyChanged += (s, e) =>
            {
                MaskingPrivacy = advancedSettingsDialog.MaskingPrivacy;
                MaskingPrivacyChanged?.Invoke(this, EventArgs.Empty);
            };
            advancedSettingsDialog.Closed += (s, e) =>
            {
                VideoCodec = advancedSettingsDialog.VideoCodec;
                VideoCodecQuality = advancedSettingsDialog.VideoCodecQuality;
                VideoResolution = advancedSettingsDialog.VideoResolution;
                FrameFrequency = advancedSettingsDialog.FrameFrequency;
                MaxFileSizeInMb = advancedSettingsDialog.MaxFileSizeInMb;
                Fps = advancedSettingsDialog.Fps;
                Speed = advancedSettingsDialog.Speed;
                AddPlayer = advancedSettingsDialog.AddPlayer;
                IncludeAudio = advancedSettingsDialog.IncludeAudio;
                AddBookmarkMarkers = advancedSettingsDialog.AddBookmarkMarkers;
                TrackDetectors = advancedSettingsDialog.TrackDetectors;
                MaskingPrivacy = advancedSettingsDialog.MaskingPrivacy;

                advancedSettingsDialog.Dispose();
                _advancedSettingsDialog = null;
                resetLastSecondaryDialog();
            };

            setShowPrivacyVideo(advancedSettingsDialog);
            setMicrophoneAccess(advancedSettingsDialog);
            advancedSettingsDialog.SetVideoQuality(VideoCodec, VideoCodecQuality, VideoResolution, FrameFrequency);
            advancedSettingsDialog.SetSpecialOptions(AddPlayer, IncludeAudio, MaxFileSizeInMb, Fps, Speed);
            if (_type.SelectedData is EOutputFormat format)
            {
                advancedSettingsDialog.SetOutputFormat(format);
            }
            _advancedSettingsDialog = advancedSettingsDialog;
            return _advancedSettingsDialog;
        }

        /// <summary>
        /// A missing detector list is passed as an empty one. The previously chosen detector names
        /// in TrackDetectors are passed along with the candidates, so the advanced dialog can
        /// restore the earlier choice.
        /// </summary>
        private void setShowPrivacyVideo(AdvancedFormatSettingsDialog advancedSettingsDialog)
        {
            IReadOnlyCollection<(ICameraAdapter, IList<IDetector>)> trackDetectors =
                _trackDetectors ?? new List<(ICameraAdapter, IList<IDetector>)>();

            advancedSettingsDialog.SetShowPrivacyVideo(_showPrivacyVideo, AddBookmarkMarkers, MaskingPrivacy, trackDetectors, TrackDetectors);
        }

        /// <summary>
        /// Microphone access is granted when at least one selected camera offers a microphone for
        /// monitoring. With no dialog nothing happens, and with no bound cameras the comparison
        /// with true yields false.
        /// </summary>
        private void setMicrophoneAccess(AdvancedFormatSettingsDialog advancedSettingsDialog)
        {
            advancedSettingsDialog?.SetMicrophoneAccess(_selectedCameras?.Any(c => c.GetAvailableMicrophones(EMicrophoneAccess.MicrophoneAccessMonitoring).Any()) == true);
        }

        /// <summary>
        /// Background opacity is passed to the overlay dialog separately as TextBackgroundColor.A.
        /// On close it is merged back with Color.FromArgb(alpha, baseColor), which needs 0–255; for
        /// example, opacity 128 with blue gives ARGB(128, 0, 0, 255).
        /// </summary>
        private ISecondaryDialog createTextOverlaySettingsDialog()
        {
            var textOverlaySettingsDialog = new TextOverlaySettingsDialog(ControlsFactory, ControlsFactory.CreateGraphicControlRenderer());
            textOverlaySettingsDialog.Closed += (s, e) =>
            {
                SubtitleCast = textOverlaySettingsDialog.SubtitleCast;
                TextFont = textOverlaySettingsDialog.SubtitleFont;
                TextColor = textOverlaySettingsDialog.SubtitleColor;
                TextBackgroundColor = Color.FromArgb((int)textOverlaySettingsDialog.SubtitleBackgroundColorOpacity,
                    textOverlaySettingsDialog.SubtitleBackgroundColor);
                textOverlaySettingsDialog.Dispose();
                _textOverlaySettingsDialog = null;
                resetLastSecondaryDialog();
            };
            textOverlaySettingsDialog.CanExportBookmark = _canExportBookmark;
            textOverlaySettingsDialog.SubtitleCast = SubtitleCast;
            textOverlaySettingsDialog.SubtitleFont = TextFont;
            textOverlaySettingsDialog.SubtitleColor = TextColor;
            textOverlaySettingsDialog.SubtitleBackgroundColor = TextBackgroundColor;
            textOverlaySettingsDialog.SubtitleBackgroundColorOpacity = TextBackgroundColor.A;
            textOverlaySettingsDialog.SetOutputFormat(OutputFormat, _isLive);
            _textOverlaySettingsDialog = textOverlaySettingsDialog;
            return _textOverlaySettingsDialog;
        }

        /// <summary>
        /// Print follows the same path as export, including the folder check. The flag stays set
        /// until the next Show clears it.
        /// </summary>
        private void printButton_Click(object sender, EventArgs e)
        {
            IsPrintRequested = true;
            ApplyButtonClicked();
        }

        /// <summary>
        /// Choosing a snapshot format disables the end-time controls. The choice is then pushed to
        /// any open advanced or overlay dialog before OutputFormat is stored, and all-in-one and
        /// print availability are recomputed.
        /// </summary>
        private void type_ItemSelected(object sender, EventArgs e)
        {
            if (!(_type.SelectedData is EOutputFormat outputFormat))
            {
                return;
            }
            bool isSnapshot = outputFormat.IsSnapshot();
            TimeEndLabel.IsEnabled = BrowseEnd.IsEnabled = !isSnapshot;
            _notes.Invalidate();
            _advancedSettingsDialog?.SetOutputFormat(outputFormat);
            _textOverlaySettingsDialog?.SetOutputFormat(outputFormat, _isLive);
            OutputFormat = outputFormat;
            setAllInOneAvailability();
            setPrintButtonEnabled();
        }

        /// <summary>
        /// Worked case: with a password required and left empty, apply is disabled even with
        /// cameras selected. Once a password is entered and one or more cameras are selected, it is
        /// enabled. An unbound collection counts as zero cameras.
        /// </summary>
        private void setApplyButtonEnabled()
        {
            ApplyButton.IsEnabled = (!_isPasswordRequired || Password != string.Empty)
                                     && (_selectedCameras?.Count ?? 0) > 0;
        }

        /// <summary>
        /// Requires a bound camera collection; with none selected, the text overlay button is
        /// disabled.
        /// </summary>
        private void setTitleButtonEnabled()
        {
            _textOverlaySettingsButton.IsEnabled = _selectedCameras.Any();
        }

        private void setAdvancedFormatButtonEnabled()
        {
            // Needs at least one camera and a detector list from SetShowPrivacyVideo; lacking
            // either keeps advanced settings disabled.
            _advancedSettingsButton.IsEnabled = _selectedCameras.Any() && _trackDetectors != null;
        }

        private void resetInvalidPathCheck()
        {
            _invalidPath.IsVisible = false;
        }

        /// <summary>
        /// Directory.Exists returns false for a null, empty or malformed path, so CreateDirectory
        /// is attempted. CreateDirectory throws for such paths and for folders that cannot be
        /// created. Any exception shows the error panel and is logged. Whatever the result, the
        /// apply button is re-evaluated, the input controls and folder button are re-enabled, the
        /// apply label is restored and the end-time controls follow the snapshot rule.
        /// </summary>
        private bool checkPath(string path)
        {
            var pathIsReady = false;
            _invalidPath.IsVisible = false;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                pathIsReady = true;
            }
            catch (Exception e)
            {
                _invalidPath.IsVisible = true;
                Log.Error(e);
            }
            setApplyButtonEnabled();
            _password.IsEnabled =
                _notes.IsEnabled =
                _type.IsEnabled = true;
            setPrintButtonEnabled();
            TimeEndLabel.IsEnabled = BrowseEnd.IsEnabled = !OutputFormat.IsSnapshot();
            ApplyButton.Text = StringResources.ArchiveExportNotes_ExportButton_Text;
            _folder.IsEnabled = true;
            return pathIsReady;
        }

        /// <summary>
        /// Printing is offered only for exactly one camera with JPG or PDF; two cameras or MP4
        /// leave it disabled.
        /// </summary>
        private void setPrintButtonEnabled()
        {
            var singleCameraSelected = _selectedCameras?.Count == 1;
            var formatIsJpgOrPdf = OutputFormat == EOutputFormat.JPG || OutputFormat == EOutputFormat.PDF;
            _printButton.IsEnabled = singleCameraSelected && formatIsJpgOrPdf;
        }

        private void setAllInOneCheckboxEnabled()
        {
            if (!(_type.SelectedData is EOutputFormat outputFormat))
            {
                return;
            }
            _checkAllInOne.IsEnabled = !outputFormat.IsSnapshot();
        }

        /// <summary>
        /// Only clears the record while this dialog is visible and all secondary dialogs are
        /// closed. A secondary dialog that closes while this dialog is hidden therefore keeps
        /// LastSecondaryDialog, and Show reopens it.
        /// </summary>
        private void resetLastSecondaryDialog()
        {
            if (IsVisible
                && _cameraSelectorDialog == null
                && _advancedSettingsDialog == null
                && _textOverlaySettingsDialog == null)
            {
                LastSecondaryDialog = ESecondaryDialog.None;
            }
        }

        /// <summary>
        /// Live mode overrides video-only, because it is checked last. For example, isLive true
        /// with videoOnly true gives Snapshot, videoOnly alone gives Video, and neither gives All.
        /// </summary>
        private ExportFormats getAvailableExportFormats(bool isLive, bool isVideoOnly)
        {
            var exportFormats = ExportFormats.All;
            if (isVideoOnly)
            {
                exportFormats = ExportFormats.Video;
            }
            if (isLive)
            {
                exportFormats = ExportFormats.Snapshot;
            }
            return exportFormats;
        }
    }
}
