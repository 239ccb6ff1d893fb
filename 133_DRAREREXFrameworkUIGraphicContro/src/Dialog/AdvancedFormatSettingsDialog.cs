/*
 * Builds a secondary dialog of advanced video export settings: codec, compression quality,
 * resolution, frame rate, file size, frame skipping, playback speed, player and audio options, a
 * tree of camera tracks with detectors to highlight, and a privacy masking choice. The owner fills
 * it through SetVideoQuality, SetSpecialOptions, SetOutputFormat, SetMicrophoneAccess and
 * SetShowPrivacyVideo, and reads the choices back through properties that fall back to fixed
 * defaults when a combo box has no selection. Visibility flags cached in fields drive both control
 * visibility and UpdateConstraint, which stacks the optional checkboxes so hidden ones leave no
 * gap. Picking a frame frequency resets frame skipping, and editing frame skipping switches the
 * frequency back to the original rate. The track tree is rebuilt from the stored tracks whenever
 * masking changes, and check marks are propagated between cameras and their detectors.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class AdvancedFormatSettingsDialog : SecondaryDialog
    {
        /// <summary>
        /// The dialog starts hidden and without its Apply and Cancel buttons. SKIN_ID selects the
        /// skin passed to the base dialog.
        /// </summary>
        public AdvancedFormatSettingsDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(SKIN_ID, factory, renderer)
        {
            Caption = StringResources.ArchiveExportNotes_AdvancedFormatSettingsDialog_Caption;
            ApplyButton.IsVisible = false;
            CancelButton.IsVisible = false;
            IsVisible = false;
        }

        /// <summary>
        /// The first codec item carries string.Empty as its data, so an empty result means the
        /// default codec was chosen. It is also the fallback when nothing is selected.
        /// </summary>
        public string VideoCodec => _videoCodec.SelectedData as string ?? string.Empty;
        /// <summary>
        /// The "as T?" pattern yields null unless SelectedData holds a boxed value of that enum, so
        /// an empty selection gives CMedium; the next two properties fall back to R0X0 and
        /// FfOriginal in the same way.
        /// </summary>
        public EQuality VideoCodecQuality => _compressionLevel.SelectedData as EQuality? ?? EQuality.CMedium;
        public EResolution VideoResolution => _resolution.SelectedData as EResolution? ?? EResolution.R0X0;
        public EFrameFrequency FrameFrequency => _frameFrequency.SelectedData as EFrameFrequency? ?? EFrameFrequency.FfOriginal;
        /// <summary>
        /// InitControls bounds this spinner to 0..int.MaxValue, so the value is never negative.
        /// </summary>
        public int MaxFileSizeInMb => _maxFileSize.Value;
        /// <summary>
        /// Narrowed from the spinner's double back to float; SetSpecialOptions performs the
        /// opposite conversion.
        /// </summary>
        public float Fps => (float)_frameSkipping.Value;
        public float Speed => (float)_playbackSpeed.Value;

        public bool AddPlayer { get => _addPlayer.IsChecked; set => _addPlayer.IsChecked = value; }
        public bool IncludeAudio { get => _includeAudio.IsChecked; set => _includeAudio.IsChecked = value; }
        public bool AddBookmarkMarkers { get => _addBookmarkMarkers.IsChecked; set => _addBookmarkMarkers.IsChecked = value; }
        /// <summary>
        /// Falls back to NotApply when no masking item is selected. updateTracksDetectors reads
        /// this value to decide whether face detectors are listed.
        /// </summary>
        public MaskingPrivacy MaskingPrivacy => _maskingPrivacy.SelectedData as MaskingPrivacy? ?? MaskingPrivacy.NotApply;
        public event EventHandler MaskingPrivacyChanged;

        /// <summary>
        /// Builds a new list from the names stored on the last user check change or the last
        /// SetShowPrivacyVideo call, not from the tree itself.
        /// </summary>
        public IReadOnlyCollection<string> TrackDetectors => _selectedTrackDetectors.ToList();

        /// <summary>
        /// Stores the camera tracks and the preselected detector names, then rebuilds the track
        /// tree. The masking combo is refilled with its three items and set to the given value on
        /// every call.
        /// </summary>
        public void SetShowPrivacyVideo(bool showPrivacyVideo, bool addBookmarkMarkers, MaskingPrivacy maskingPrivacy, IReadOnlyCollection<(ICameraAdapter Camera, IList<IDetector> Detectors)> trackDetectors, IReadOnlyCollection<string> selectedTrackDetectors)
        {
            _addBookmarkMarkers.IsChecked = addBookmarkMarkers;
            // _tracks is the only source updateTracksDetectors reads cameras and detectors from,
            // so it must be assigned before the rebuild below.
            _tracks = trackDetectors;
            _selectedTrackDetectors = selectedTrackDetectors;
            updateTracksDetectors(selectedTrackDetectors);
            // A chained assignment: one flag shows or hides the mask label, the confidentiality
            // header and the masking combo, and it also sets _showPrivacyVideo, which decides
            // whether UpdateConstraint lays out that section.
            _labelMaskOptions.IsVisible = _labelConfidentialityObjects.IsVisible = _maskingPrivacy.IsVisible = _showPrivacyVideo = showPrivacyVideo;

            // NotApply uses its enum display name, and the other two items use resource strings.
            // SelectedData below then picks the item whose data equals the given MaskingPrivacy.
            _maskingPrivacy.CreateItems(new[]
            {
                new ItemDescription(EnumExtensions.GetEnumDisplayName(MaskingPrivacy.NotApply), MaskingPrivacy.NotApply),
                new ItemDescription(StringResources.ArchiveExportNotes_ExportNotesDialog_ApplyMask, MaskingPrivacy.Apply),
                new ItemDescription(StringResources.ArchiveExportNotes_ExportNotesDialog_ApplyAndInvertMask, MaskingPrivacy.ApplyAndInvert)
            });
            _maskingPrivacy.SelectedData = maskingPrivacy;
        }

        /// <summary>
        /// Adapts the dialog to the output format: snapshot formats disable every video-quality
        /// control, and only AVI, MP4 and snapshots-plus-video show the add-player checkbox.
        /// </summary>
        public void SetOutputFormat(EOutputFormat format)
        {
            // One chained assignment sets six IsEnabled flags and _isAudioSupportedByFormat to the
            // same value, so a snapshot format also hides the include-audio checkbox through
            // isIncludeAudioVisible.
            _isAudioSupportedByFormat = _playbackSpeed.IsEnabled
                = _maxFileSize.IsEnabled
                = _resolution.IsEnabled
                = _videoCodec.IsEnabled
                = _frameFrequency.IsEnabled
                = _compressionLevel.IsEnabled
                = !format.IsSnapshot();

            // Must run after _frameFrequency.IsEnabled is updated above, because frame skipping is
            // enabled only when the frequency combo is enabled.
            setFrameSkippingEnable();
            var selectedAddPlayerVisible = isAddPlayerVisible(format);
            // _addPlayerVisible mirrors _addPlayer.IsVisible. UpdateConstraint reads the cached
            // flag, so both are written together.
            if (_addPlayerVisible != selectedAddPlayerVisible)
            {
                _addPlayerVisible = _addPlayer.IsVisible = selectedAddPlayerVisible;
            }

            updateIncludeAudioVisibility();

            // Constraints are rebuilt only while the dialog is shown. The vertical chain in
            // Special Options depends on the add-player and audio visibility just computed.
            if (IsVisible)
            {
                UpdateConstraint();
            }
        }

        /// <summary>
        /// Frame skipping is editable only when the frequency is FfOriginal and the frequency combo
        /// is enabled. For example, with an MP4 format and a 15 fps frequency choice, the spinner
        /// is disabled.
        /// </summary>
        private void setFrameSkippingEnable()
        {
            _frameSkipping.IsEnabled = FrameFrequency == EFrameFrequency.FfOriginal && _frameFrequency.IsEnabled;
        }

        /// <summary>
        /// Audio is offered only when both the format supports it and microphone access is granted.
        /// This setter updates the second condition and refreshes the layout like SetOutputFormat.
        /// </summary>
        public void SetMicrophoneAccess(bool hasMicrophoneAccess)
        {
            _hasMicrophoneAccess = hasMicrophoneAccess;

            updateIncludeAudioVisibility();

            if (IsVisible)
            {
                UpdateConstraint();
            }
        }

        /// <summary>
        /// Fills the four quality combos and selects the given values. The codec list is fixed,
        /// while quality, resolution and frequency come from their item sources.
        /// </summary>
        public void SetVideoQuality(string codec, EQuality quality, EResolution resolution, EFrameFrequency frameFrequency)
        {
            // The display text doubles as the data for the named codecs, so VideoCodec returns
            // exactly "MPEG4", "MJPEG" or "h264", or the empty string for the default entry.
            _videoCodec.CreateItems(new[]
            {
                new ItemDescription(StringResources.ArchiveExport_AdvancedFormatSettings_VideoCodec_Default, string.Empty),
                new ItemDescription("MPEG4", "MPEG4"),
                new ItemDescription("MJPEG", "MJPEG"),
                new ItemDescription("h264", "h264"),
            });
            _videoCodec.SelectedData = codec;

            // Each CodecQuality entry supplies its label and an EQuality value, which
            // VideoCodecQuality unboxes later.
            _compressionLevel.CreateItems(CodecQuality.Items.Select(item => new ItemDescription(item.Text, item.Quality)));
            _compressionLevel.SelectedData = quality;

            // Lists every EResolution value with its localized text, in declaration order.
            _resolution.CreateItems(Enum.GetValues(typeof(EResolution)).Cast<EResolution>().Select(item => new ItemDescription(item.EnumToLocalizedString(), item)));
            _resolution.SelectedData = resolution;

            _frameFrequency.CreateItems(DRAREREX.BusinessLayer.Contracts.FrameFrequency.Items.Select(item => new ItemDescription(item.Text, item.Frequency)));
            _frameFrequency.SelectedData = frameFrequency;
            // The handler is attached after the initial SelectedData is set, so selecting the
            // starting frequency here does not reset the frame-skipping value.
            _frameFrequency.ItemSelected += frameFrequency_ItemSelected;
        }

        /// <summary>
        /// Sets the checkbox and spinner values, then attaches the frame-skipping change handler
        /// through updateFrameSkipping. Values written before that handler is attached do not
        /// switch the frequency to FfOriginal.
        /// </summary>
        public void SetSpecialOptions(bool addPlayer, bool includeAudio, int maxFileSize, float fps, float speed)
        {
            _addPlayer.IsChecked = addPlayer;
            _includeAudio.IsChecked = includeAudio;
            _maxFileSize.Value = maxFileSize;
            // Going through decimal keeps the float's short decimal form. 0.1f cast straight to
            // double is 0.100000001490116, while (double)(decimal)0.1f is 0.1.
            _frameSkipping.Value = (double)(decimal)fps;
            _playbackSpeed.Value = (double)(decimal)speed;

            // Not resetting: keeps the fps just set, updates the spinner's enabled state and
            // (re)subscribes ValueChanged.
            updateFrameSkipping();
        }

        /// <summary>
        /// Creates the labels, the special-options table, the track tree combo and the spinner
        /// ranges, and adds every control to ContentPanel. Positions come later from
        /// UpdateConstraint.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();

            _labelVideoQuality = CreateCategoryLabel(StringResources.ArchiveExport_AdvancedFormatSettings_VideoQuality);
            _labelCompressionLevel = CreateLabel(StringResources.ArchiveExport_AdvancedFormatSettings_CompessionLevel);
            _labelResolution = CreateLabel(StringResources.ArchiveExport_AdvancedFormatSettings_Resolution);
            _labelVideoCodec = CreateLabel(StringResources.ArchiveExport_AdvancedFormatSettings_VideoCodec);
            _labelFrameFrequency = CreateLabel(StringResources.ArchiveExport_AdvancedFormatSettings_FrameRate);
            _labelVideoSpecialOptions = CreateCategoryLabel(StringResources.ArchiveExport_AdvancedFormatSettings_VideoSpecialOptions);
            _labelMaxFileSize = new Label(StringResources.ArchiveExport_AdvancedFormatSettings_VideoFileSize);
            _labelFrameSkipping = new Label(StringResources.ArchiveExport_AdvancedFormatSettings_FrameSkipping);
            _labelPlaybackSpeed = new Label(StringResources.ArchiveExport_AdvancedFormatSettings_PlaybackSpeed);
            _labelMaskOptions = CreateLabel(StringResources.ArchiveExportNotes_ExportNotesDialog_MaskOptions);
            _labelConfidentialityObjects = CreateCategoryLabel(StringResources.ArchiveExport_AdvancedFormatSettings_ConfidentialityObjects);
            _labelHighlightingAreas = CreateCategoryLabel(StringResources.ArchiveExport_AdvancedFormatSettings_HighlightingAreas);
            _labelTrackDetectors = CreateLabel(StringResources.ArchiveExport_AdvancedFormatSettings_Tracks);
            // The tooltip text is built from a format resource that takes the option name and the
            // codec name "MJPEG".
            _frameSkippingInfoIcon = CreateInfoIcon(StringResources.ArchiveExport_AdvancedFormatSettings_FrameSkipping, StringResources.ArchiveExport_AdvancedFormatSettings_InfoIcon_FrameSkipping_ToolTipFormat(StringResources.ArchiveExport_AdvancedFormatSettings_FrameSkipping, "MJPEG"));

            // Three rows, each with a label on the left and its spinner in the right-hand column:
            // file size, frame skipping with the info icon between label and spinner, and playback
            // speed. The two labels without an icon are given the extra span arguments.
            var videoSpecialOptionsLayout = new TableLayout();
            videoSpecialOptionsLayout.Add(_labelMaxFileSize, 0, 0, 2, 1, Alignment.LEFT);
            videoSpecialOptionsLayout.Add(_maxFileSize, 2, 0, Alignment.RIGHT);
            videoSpecialOptionsLayout.Add(_labelFrameSkipping, 0, 1, Alignment.LEFT);
            videoSpecialOptionsLayout.Add(_frameSkippingInfoIcon, 1, 1, Alignment.LEFT);
            videoSpecialOptionsLayout.Add(_frameSkipping, 2, 1, Alignment.RIGHT);
            videoSpecialOptionsLayout.Add(_labelPlaybackSpeed, 0, 2, 2, 1, Alignment.LEFT);
            videoSpecialOptionsLayout.Add(_playbackSpeed, 2, 2, Alignment.RIGHT);
            _videoSpecialOptionsWidget = new UniversalWidget { AutoSize = true, Layout = videoSpecialOptionsLayout };

            _addPlayer.Text = StringResources.ArchiveExportNotes_ExportNotesDialog_AddPlayer;
            _addPlayer.IsVisible = false;
            _includeAudio.Text = StringResources.ArchiveExportNotes_ExportNotesDialog_IncludeAudio;
            _includeAudio.IsVisible = false;
            _addBookmarkMarkers.Text = StringResources.ArchiveExportNotes_ExportNotesDialog_AddBookmarkMarkers;

            // A read-only, filterable multi-select tree. getSelectedTrackDetectorItems is handed
            // in as a delegate, so the combo's notion of checked items counts only detectors, not
            // cameras.
            _trackDetectors = new CheckTreeComboBox(
                null,
                getSelectedTrackDetectorItems,
                "ComboBox.Box",
                "ComboBox.DropDownBtn",
                "ComboBox.Popup")
            {
                ReadOnly = true,
                NeedFilter = true,
                AutoSize = true,
                UncheckOnDisable = false,
                ShowSearchPanel = true
            };

            _trackDetectors.Items.MultiSelect = true;
            // Clearing the search on close means the next opening shows the full, unfiltered tree.
            _trackDetectors.DropDownClosed += trackDetectors_DropDownClosed;
            _trackDetectors.ItemButtonCheckedChanged += trackDetectors_ItemButtonCheckedChanged;
            // Every keystroke in the search panel reapplies the filter with the current text.
            _trackDetectors.SearchTextChanged += (o, e) => { _trackDetectors.ApplyFilter(_trackDetectors.SearchText); };

            // Changing the masking mode rebuilds the track tree, because face detectors are listed
            // only when masking is NotApply.
            _maskingPrivacy.ItemSelected += maskingPrivacy_ItemSelected;
            _maskingPrivacy.IsVisible = false;
            _maskingPrivacy.ReadOnly = true;
            _maskingPrivacy.NeedSelection = true;

            var readOnlyEnableOptions = true;
            // All four quality combos are read-only and require a selection, so the user can only
            // pick from the listed items.
            _resolution.ReadOnly = _frameFrequency.ReadOnly = _compressionLevel.ReadOnly = _videoCodec.ReadOnly = readOnlyEnableOptions;
            var needSelectionEnableOptions = true;
            _resolution.NeedSelection = _frameFrequency.NeedSelection = _compressionLevel.NeedSelection = _videoCodec.NeedSelection = needSelectionEnableOptions;

            // File size ranges from 0 to int.MaxValue; the top margins line the spinners up with
            // their table labels.
            _maxFileSize.Min = 0;
            _maxFileSize.Max = int.MaxValue;
            _maxFileSize.Margin = new Padding(0, 5, 0, 0);
            // Frame skipping is limited to 0..300 and playback speed to 0..128.
            _frameSkipping.Min = 0;
            _frameSkipping.Max = 300;
            _frameSkipping.Margin = new Padding(0, 5, 0, 0);
            _playbackSpeed.Min = 0;
            _playbackSpeed.Max = 128;
            _playbackSpeed.Margin = new Padding(0, 5, 0, 0);

            // The separators are not added here; they are created in OnSkinApplied and placed by
            // SetSeparatorConstraint.
            ContentPanel.Controls.Add(_labelVideoQuality);
            ContentPanel.Controls.Add(_labelCompressionLevel);
            ContentPanel.Controls.Add(_labelResolution);
            ContentPanel.Controls.Add(_labelVideoCodec);
            ContentPanel.Controls.Add(_labelFrameFrequency);
            ContentPanel.Controls.Add(_labelVideoSpecialOptions);
            ContentPanel.Controls.Add(_labelConfidentialityObjects);
            ContentPanel.Controls.Add(_labelMaskOptions);
            ContentPanel.Controls.Add(_labelTrackDetectors);
            ContentPanel.Controls.Add(_labelHighlightingAreas);
            ContentPanel.Controls.Add(_compressionLevel);
            ContentPanel.Controls.Add(_resolution);
            ContentPanel.Controls.Add(_videoCodec);
            ContentPanel.Controls.Add(_frameFrequency);
            ContentPanel.Controls.Add(_trackDetectors);
            ContentPanel.Controls.Add(_maskingPrivacy);
            ContentPanel.Controls.Add(_addPlayer);
            ContentPanel.Controls.Add(_includeAudio);
            ContentPanel.Controls.Add(_addBookmarkMarkers);
            ContentPanel.Controls.Add(_videoSpecialOptionsWidget);
        }

        /// <summary>
        /// Formats that can carry an embedded player: AVI, MP4 and snapshots-plus-video. Every
        /// other format returns false.
        /// </summary>
        private bool isAddPlayerVisible(EOutputFormat selectedType)
        {
            switch (selectedType)
            {
                case EOutputFormat.AVI:
                case EOutputFormat.MP4:
                case EOutputFormat.SNAPSHOTS_AND_VIDEO:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Both conditions must hold. For example, MP4 without microphone access gives false, and a
        /// snapshot format gives false even with access.
        /// </summary>
        private bool isIncludeAudioVisible()
        {
            return _isAudioSupportedByFormat && _hasMicrophoneAccess;
        }

        /// <summary>
        /// Called with resetValue = true when the user picks a frequency, and with false from
        /// SetSpecialOptions.
        /// </summary>
        private void updateFrameSkipping(bool resetValue = false)
        {
            // Detaching first keeps the reset below from firing frameSkipping_ValueChanged, which
            // would force the frequency back to FfOriginal and undo the user's pick. Pairing -=
            // with += also leaves exactly one subscription however often this runs.
            _frameSkipping.ValueChanged -= frameSkipping_ValueChanged;

            setFrameSkippingEnable();

            // The reset writes the spinner's default value of 0.
            if (resetValue)
            {
                _frameSkipping.Value = default;
            }

            _frameSkipping.ValueChanged += frameSkipping_ValueChanged;
        }

        /// <summary>
        /// Lays the content out top to bottom in four sections: Video Quality, Special Options,
        /// Highlighting Areas and, only when _showPrivacyVideo is set, Confidentiality Objects.
        /// Each section ends with a separator that anchors the next header.
        /// </summary>
        protected override void UpdateConstraint()
        {
            #region Video Quality

            // Section headers span the full width and sit 8 px below the previous block. Rows
            // inside a section are spaced 5 px apart.
            ContentPanelLayout.SetConstraint(Edge.Top,        _labelVideoQuality,  8, Edge.Top,    ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left,       _labelVideoQuality,  0, Edge.Left,   ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right,      _labelVideoQuality,  0, Edge.Right,  ContentPanel);
            {
                // Each combo box occupies the right half of the panel, from its horizontal center
                // to the right edge, and is stacked below the one before it.
                ContentPanelLayout.SetConstraint(Edge.Left,   _videoCodec,         0, Edge.HorizontalCenter, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _videoCodec,         0, Edge.Right,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top,    _videoCodec,         5, Edge.Bottom,  _labelVideoQuality);

                // Each label is vertically centered on its combo box and ends 5 px left of it, so
                // label and combo form one row.
                ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelVideoCodec, 0, Edge.VerticalCenter, _videoCodec);
                ContentPanelLayout.SetConstraint(Edge.Left,   _labelVideoCodec,    0, Edge.Left,    ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _labelVideoCodec,    5, Edge.Left,    _videoCodec);

                ContentPanelLayout.SetConstraint(Edge.Left,   _compressionLevel,   0, Edge.HorizontalCenter, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _compressionLevel,   0, Edge.Right,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top,    _compressionLevel,   5, Edge.Bottom,  _videoCodec);

                ContentPanelLayout.SetConstraint(Edge.Left,   _resolution,         0, Edge.HorizontalCenter, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _resolution,         0, Edge.Right,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top,    _resolution,         5, Edge.Bottom,  _compressionLevel);

                ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelCompressionLevel, 0, Edge.VerticalCenter, _compressionLevel);
                ContentPanelLayout.SetConstraint(Edge.Left,   _labelCompressionLevel, 0, Edge.Left,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _labelCompressionLevel, 5, Edge.Left,   _compressionLevel);

                ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelResolution, 0, Edge.VerticalCenter, _resolution);
                ContentPanelLayout.SetConstraint(Edge.Left,   _labelResolution,    0, Edge.Left,    ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _labelResolution,    5, Edge.Left,    _resolution);

                ContentPanelLayout.SetConstraint(Edge.Left,   _frameFrequency,     0, Edge.HorizontalCenter, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _frameFrequency,     0, Edge.Right,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top,    _frameFrequency,     5, Edge.Bottom,  _resolution);

                ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelFrameFrequency, 0, Edge.VerticalCenter, _frameFrequency);
                ContentPanelLayout.SetConstraint(Edge.Left,   _labelFrameFrequency,  0, Edge.Left,  ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _labelFrameFrequency,  5, Edge.Left,  _frameFrequency);
            }
            // The separator follows the last row of the section, the frequency combo.
            SetSeparatorConstraint(_videoQualitySeparator, _frameFrequency, 5);

            #endregion

            #region Special Options

            ContentPanelLayout.SetConstraint(Edge.Top,        _labelVideoSpecialOptions, 8, Edge.Bottom, _videoQualitySeparator);
            ContentPanelLayout.SetConstraint(Edge.Left,       _labelVideoSpecialOptions, 0, Edge.Left,   ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right,      _labelVideoSpecialOptions, 0, Edge.Right,  ContentPanel);
            {
                // lastView tracks the lowest visible control so far, so the widget always hangs
                // under whatever is shown. For example, with the player hidden but audio shown:
                // includeAudio sits 10 px below the header, and the widget sits 5 px below
                // includeAudio.
                var lastView = (ILayoutableControl)_labelVideoSpecialOptions;
                if (_addPlayerVisible)
                {
                    ContentPanelLayout.SetConstraint(Edge.Top, _addPlayer, 10, Edge.Bottom, _labelVideoSpecialOptions);
                    lastView = _addPlayer;
                }

                // Uses the same test that sets _includeAudio.IsVisible, so the layout and the
                // visibility agree.
                if (isIncludeAudioVisible())
                {
                    ContentPanelLayout.SetConstraint(Edge.Top, _includeAudio, 10, Edge.Bottom, lastView);
                    lastView = _includeAudio;
                }

                // The spinner table goes last; its separator anchors the Highlighting Areas
                // header.
                ContentPanelLayout.SetConstraint(Edge.Top,   _videoSpecialOptionsWidget, 5, Edge.Bottom, lastView);
            }
            SetSeparatorConstraint(_specialOptionsSeparator, _videoSpecialOptionsWidget, 5);

            #endregion

            #region Highlighting Areas

            // The track label and the tree span the full width. The bookmark checkbox sits under
            // the tree, and its separator closes the section.
            ContentPanelLayout.SetConstraint(Edge.Top,        _labelHighlightingAreas, 8, Edge.Bottom,  _specialOptionsSeparator);
            ContentPanelLayout.SetConstraint(Edge.Left,       _labelHighlightingAreas, 0, Edge.Left,    ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right,      _labelHighlightingAreas, 0, Edge.Right,   ContentPanel);
            {
                ContentPanelLayout.SetConstraint(Edge.Left,   _labelTrackDetectors,    0, Edge.Left,    ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _labelTrackDetectors,    0, Edge.Right,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top,    _labelTrackDetectors,    5, Edge.Bottom,  _labelHighlightingAreas);

                ContentPanelLayout.SetConstraint(Edge.Left,   _trackDetectors,         0, Edge.Left,    ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _trackDetectors,         0, Edge.Right,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Top,    _trackDetectors,         5, Edge.Bottom,  _labelTrackDetectors);

                ContentPanelLayout.SetConstraint(Edge.Top,    _addBookmarkMarkers,     5, Edge.Bottom,  _trackDetectors);
            }
            SetSeparatorConstraint(_trackDetectorsSeparator, _addBookmarkMarkers, 5);

            #endregion

            #region Confidentiality Objects

            // When privacy video is off, this section gets no constraints at all; its controls
            // were already hidden by SetShowPrivacyVideo.
            if (_showPrivacyVideo)
            {
                ContentPanelLayout.SetConstraint(Edge.Top,    _labelConfidentialityObjects, 8, Edge.Bottom, _trackDetectorsSeparator);
                ContentPanelLayout.SetConstraint(Edge.Left,   _labelConfidentialityObjects, 0, Edge.Left,   ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right,  _labelConfidentialityObjects, 0, Edge.Right,  ContentPanel);
                {
                    ContentPanelLayout.SetConstraint(Edge.Top,   _maskingPrivacy,           5, Edge.Bottom,  _labelConfidentialityObjects);
                    ContentPanelLayout.SetConstraint(Edge.Left,  _maskingPrivacy,           0, Edge.HorizontalCenter, ContentPanel);
                    ContentPanelLayout.SetConstraint(Edge.Right, _maskingPrivacy,           0, Edge.Right,   ContentPanel);

                    ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelMaskOptions, 0, Edge.VerticalCenter, _maskingPrivacy);
                    ContentPanelLayout.SetConstraint(Edge.Left,  _labelMaskOptions,         0, Edge.Left,    ContentPanel);
                    ContentPanelLayout.SetConstraint(Edge.Right, _labelMaskOptions,         5, Edge.Left,    _maskingPrivacy);
                }
                SetSeparatorConstraint(_confidentialityObjectsSeparator, _maskingPrivacy, 5);
            }
            #endregion
        }

        /// <summary>
        /// The four separators are created only once the skin is applied, and UpdateConstraint
        /// positions them through SetSeparatorConstraint.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            _videoQualitySeparator = CreateSeparator();
            _specialOptionsSeparator = CreateSeparator();
            _trackDetectorsSeparator = CreateSeparator();
            _confidentialityObjectsSeparator = CreateSeparator();
        }

        /// <summary>
        /// Rebuilds the whole track tree from _tracks inside updateComboBox. With no argument, it
        /// keeps the detectors that are currently checked.
        /// </summary>
        private void updateTracksDetectors(IEnumerable<string> selectedTrackDetectors = null)
        {
            updateComboBox(_trackDetectors, () =>
            {
                // The selection is captured before Items.Clear, because getCheckedValues reads the
                // tree that is about to be emptied.
                var selected = selectedTrackDetectors?.ToArray() ?? getCheckedValues();

                _trackDetectors.Items.Clear();

                var items = _trackDetectors.Items;
                foreach (var track in _tracks)
                {
                    // Each camera becomes a non-selectable parent. Its detectors are filtered
                    // (face detectors are dropped unless masking is NotApply), sorted by display
                    // name and added by the Select projection. The final ToList forces that
                    // projection to run, and its Count decides whether the parent stays.
                    var parent = (CheckTreeItem)items.Add(track.Camera.DisplayIdWithName, track.Camera, true, true);
                    parent.IsSelectable = false;

                    // Hide parent item if tracks are empty.
                    if (track.Detectors
                              .Where(det => MaskingPrivacy == MaskingPrivacy.NotApply || !det.DetectorGroups.Contains(EDetectorsGroup.DgFaceDetector))
                              .OrderBy(det => det.DisplayName)
                              .ToList()
                              .Select(det =>
                               {
                                   // The detector itself is the item data, so getCheckedValues and
                                   // the IsChecked test below can read its Name.
                                   parent.Items.Add(new ItemDescription(det.DisplayName, det) { IsSelectable = false, Checkable = true });
                                   var item = parent.Items[parent.Items.Count - 1].As<CheckTreeItem>();
                                   // A detector starts checked when its Name appears in the
                                   // captured selection. Parent states are fixed afterwards by
                                   // updateTrackDetectorsSelectedItems.
                                   item.IsChecked = ((IDetector)item.Data).Name.In(selected);

                                   return item;
                               })
                              .ToList()
                              .Count == 0)
                    {
                        // A camera whose detectors were all filtered out is removed. For example,
                        // a camera with only face detectors disappears while masking is Apply.
                        items.Remove(parent);
                    }
                }

                // The current search text is reapplied, so a rebuild does not drop an active
                // filter.
                _trackDetectors.ApplyFilter(_trackDetectors.SearchText);
                // Propagates the restored check marks to the camera items, setting their checked
                // and indeterminate states.
                updateTrackDetectorsSelectedItems(selected);
            });
        }

        /// <summary>
        /// Only visibility changes here; callers rebuild the constraints themselves when the dialog
        /// is shown.
        /// </summary>
        private void updateIncludeAudioVisibility()
        {
            _includeAudio.IsVisible = isIncludeAudioVisible();
        }

        /// <summary>
        /// Any user frequency choice clears frame skipping to 0 and re-evaluates whether the
        /// spinner is enabled, since only FfOriginal allows editing.
        /// </summary>
        private void frameFrequency_ItemSelected(object sender, EventArgs e)
        {
            updateFrameSkipping(true);
        }

        /// <summary>
        /// Editing frame skipping implies the original frame rate, so the frequency combo is
        /// switched back to FfOriginal.
        /// </summary>
        private void frameSkipping_ValueChanged(object sender, EventArgs e)
        {
            _frameFrequency.SelectedData = EFrameFrequency.FfOriginal;
        }

        /// <summary>
        /// Relayouts only while visible, rebuilds the tree because the face-detector filter depends
        /// on the masking mode, then notifies MaskingPrivacyChanged subscribers.
        /// </summary>
        private void maskingPrivacy_ItemSelected(object sender, EventArgs e)
        {
            if (IsVisible)
            {
                UpdateConstraint();
            }

            updateTracksDetectors();
            MaskingPrivacyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears the search text whenever the dropdown closes.
        /// </summary>
        private void trackDetectors_DropDownClosed(object sender, EventArgs e) { _trackDetectors.SearchText = string.Empty; }

        /// <summary>
        /// Handles one user check toggle: propagates it through the tree, stores the new detector
        /// names as _selectedTrackDetectors and refreshes the combo's summary text.
        /// </summary>
        private void trackDetectors_ItemButtonCheckedChanged(object sender, EventArgs e)
        {
            // The IsUpdating check keeps this handler from propagating again while a batch update
            // is running. Senders that are not CheckTreeItems are ignored.
            if (_trackDetectors.IsUpdating || sender is not CheckTreeItem clickedItem) return;
            updateCheckedState(new[] { clickedItem });
            _selectedTrackDetectors = getCheckedValues();
            _trackDetectors.UpdateCheckedItemsText();
        }

        /// <summary>
        /// For each given item, its descendants copy its check state and its own indeterminate flag
        /// is recomputed. Afterwards, each ancestor becomes checked only if all its descendants are
        /// checked, and is marked indeterminate when it is unchecked but some descendant is
        /// checked. Null input is treated as empty.
        /// </summary>
        private void updateCheckedState(IReadOnlyCollection<CheckTreeItem> items = null)
        {
            items ??= Array.Empty<CheckTreeItem>();

            updateComboBox(_trackDetectors, () =>
            {
                // Ancestors are collected across all items before being evaluated, so a parent is
                // judged only after every item under it has been updated. A parent shared by
                // several items is pushed, and recomputed, once per item.
                var parents = new Stack<CheckTreeItem>();

                foreach (var clickedItem in items)
                {
                    clickedItem.IsCheckedIndeterminate = false;
                    // Walks up from the direct parent to the root; the stack pops the last-pushed,
                    // topmost ancestor first.
                    for (var p = clickedItem.ParentItem; p != null; p = p.ParentItem)
                    {
                        parents.Push((CheckTreeItem)p);
                    }

                    // Children are cleared of any indeterminate state and then take the clicked
                    // item's value, so checking a camera checks all of its detectors.
                    foreach (var child in getChildren(clickedItem))
                    {
                        child.IsCheckedIndeterminate = false;
                        setCheckedState(child, clickedItem.IsChecked);
                    }

                    setCheckedIndeterminateState(clickedItem);
                }

                // Example: a camera with three detectors, two of them checked. All() is false, so
                // the camera is unchecked, and because some child is checked, it is marked
                // indeterminate.
                while (parents.Count > 0)
                {
                    var parent = parents.Pop();

                    setCheckedState(parent, getChildren(parent).All(x => x.IsChecked));
                    setCheckedIndeterminateState(parent);
                }
            });
        }

        /// <summary>
        /// Indeterminate means the item is unchecked while at least one item below it is checked; a
        /// checked item is never indeterminate.
        /// </summary>
        private void setCheckedIndeterminateState(CheckTreeItem item)
        {
            item.IsCheckedIndeterminate = !item.IsChecked && getChildren(item).Any(x => x.IsChecked);
        }

        /// <summary>
        /// Returns every item that AllItems yields except the item itself; Except also drops
        /// duplicates.
        /// </summary>
        private IEnumerable<CheckTreeItem> getChildren(CheckTreeItem itemTree)
        {
            return itemTree.AllItems().OfType<CheckTreeItem>().Except(new[] { itemTree });
        }

        /// <summary>
        /// Assigns only when the state differs, so an unchanged item is not written.
        /// </summary>
        private void setCheckedState(ListItem treeItem, bool isChecked)
        {
            if (treeItem.IsChecked == isChecked) return;

            treeItem.IsChecked = isChecked;
        }

        /// <summary>
        /// Finds the tree items whose data name is in the list and runs the propagation from them,
        /// which also updates their camera parents.
        /// </summary>
        private void updateTrackDetectorsSelectedItems(string[] selected)
        {
            // Every item's data is cast to INamedComponent and its Name is compared with the
            // selected names.
            var itemsToCheck =_trackDetectors.Items.AllItems().OfType<CheckTreeItem>().Where(x => x.Data.As<INamedComponent>().Name.In(selected)).ToList();
            updateCheckedState(itemsToCheck);
        }

        /// <summary>
        /// Runs the action through the combo's Update. Any exception is logged and does not reach
        /// the caller, so the tree may stay as it was when the failure occurred.
        /// </summary>
        private void updateComboBox(ComboBox treeComboBox, Action action)
        {
            try
            {
                treeComboBox.Update(action);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while processing update");
            }
        }

        /// <summary>
        /// Names of the checked detectors, in tree order. Camera items are excluded by the
        /// IDetector filter.
        /// </summary>
        private string[] getCheckedValues()
        {
            return getSelectedTrackDetectorItems()
                .Select(x => x.Data).OfType<IDetector>()
                .Select(x => x.Name)
                .ToArray();
        }

        /// <summary>
        /// Also serves as the delegate given to the CheckTreeComboBox constructor, so the combo
        /// works with the same detector-only set.
        /// </summary>
        private IEnumerable<CheckTreeItem> getSelectedTrackDetectorItems()
        {
            return _trackDetectors.GetCheckedItems()
                .Where(x => x.Data is IDetector);
        }

        /// <summary>
        /// Skin identifier passed to the base dialog in the constructor.
        /// </summary>
        public const string SKIN_ID = "{04F85A14-ABFC-471C-83BB-02B74DD5706E}";

        private ILabel _labelVideoQuality;
        private ILabel _labelVideoCodec;
        private ILabel _labelCompressionLevel;
        private ILabel _labelResolution;
        private ILabel _labelFrameFrequency;
        private ILabel _labelVideoSpecialOptions;
        private Label _labelMaxFileSize;
        private Label _labelFrameSkipping;
        private Label _labelPlaybackSpeed;
        private ILabel _labelConfidentialityObjects;
        private ILabel _labelMaskOptions;
        private ILabel _labelTrackDetectors;
        private ILabel _labelHighlightingAreas;
        private ICompositeBackgroundButton _frameSkippingInfoIcon;

        /// <summary>
        /// The spinners, combos and checkboxes are created with the dialog and configured later in
        /// InitControls, so the Set methods can use them before layout runs.
        /// </summary>
        private readonly SpinEdit _maxFileSize = new();
        private readonly DoubleSpinEdit _frameSkipping = new();
        private readonly DoubleSpinEdit _playbackSpeed = new();

        private readonly ComboBox _videoCodec = new();
        private readonly ComboBox _compressionLevel = new();
        private readonly ComboBox _resolution = new();
        private readonly ComboBox _frameFrequency = new();
        private readonly ComboBox _maskingPrivacy = new();

        /// <summary>
        /// All three checkboxes use the "Button.CheckBox" style. Add-player and include-audio start
        /// hidden until SetOutputFormat and SetMicrophoneAccess decide their visibility.
        /// </summary>
        private readonly CheckBox _addPlayer = new("Button.CheckBox", null);
        private readonly CheckBox _includeAudio = new("Button.CheckBox", null);
        private readonly CheckBox _addBookmarkMarkers = new("Button.CheckBox", null);

        private UniversalWidget _videoSpecialOptionsWidget;
        private CheckTreeComboBox _trackDetectors;

        private UniversalWidget _videoQualitySeparator;
        private UniversalWidget _specialOptionsSeparator;
        private UniversalWidget _trackDetectorsSeparator;
        private UniversalWidget _confidentialityObjectsSeparator;

        /// <summary>
        /// _addPlayerVisible caches the add-player visibility. The two audio flags feed
        /// isIncludeAudioVisible, and both start false, so audio stays hidden until both setters
        /// enable it.
        /// </summary>
        private bool _addPlayerVisible;
        private bool _isAudioSupportedByFormat;
        private bool _hasMicrophoneAccess;
        /// <summary>
        /// Starts true, so the confidentiality section is laid out until SetShowPrivacyVideo turns
        /// it off.
        /// </summary>
        private bool _showPrivacyVideo = true;

        /// <summary>
        /// Set by SetShowPrivacyVideo; every tree rebuild iterates it to create camera and detector
        /// items.
        /// </summary>
        private IReadOnlyCollection<(ICameraAdapter Camera, IList<IDetector> Detectors)> _tracks;
        /// <summary>
        /// Updated by SetShowPrivacyVideo and on each user check change; TrackDetectors returns a
        /// copy of it.
        /// </summary>
        private IReadOnlyCollection<string> _selectedTrackDetectors;
    }
}
