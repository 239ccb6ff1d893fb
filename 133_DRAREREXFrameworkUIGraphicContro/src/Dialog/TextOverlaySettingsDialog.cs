/*
 * Backs a settings dialog for the text overlaid on exported video or images. It lets the user pick
 * which subtitle entities are shown, the font and its color, and the overlay method for the main
 * titles and the event source titles. The checkboxes and the two combos feed one SubtitleInfo,
 * which updateSubtitleCast rebuilds after each user change. SubtitleCast loads a cast into the
 * controls, and SetOutputFormat narrows the offered methods for snapshot formats. Both detach the
 * change handlers while they fill the controls, so the cast is not rebuilt halfway through. The
 * layout depends on whether the export is live and whether bookmarks may be exported.
 */
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CheckBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox;
using ComboBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ComboBox;
using EOutputFormat = DRAREREX.Framework.UI.Utility.EOutputFormat;
using ExportFormat = DRAREREX.Framework.UI.Utility.ExportFormat;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
	using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
	public class TextOverlaySettingsDialog : SecondaryDialog
	{
		public const string SKIN_ID = "{03C12185-47DD-46A3-A42F-12B5A07B3E3D}";
		/// <summary>
		/// Upper bound on the font button width; OnLayoutValidated takes the smaller of this and
		/// the width left in the row.
		/// </summary>
		private const int BUTTON_FONT_MAX_WIDTH = 150;

		private readonly Color DEFAULT_TEXT_COLOR = Color.Black;
		private readonly Color DEFAULT_BACKGROUND_TEXT_COLOR = Color.Transparent;

		private readonly Button _buttonFont = new Button("Button.Dialog.font");
		private readonly ComboBox _comboMainOverlayMethod = new ComboBox();
		private readonly ComboBox _comboEventSourceOverlayMethod = new ComboBox();
		/// <summary>
		/// Keys are the entities the dialog can switch on or off. Loading ignores any Details entry
		/// without a key here. Rebuilding starts from scratch, so such entries are dropped, except
		/// None, which is always added back.
		/// </summary>
		private readonly Dictionary<SubtitleInfo.Types.EEntity, CheckBox> _subtitleCastCheckBoxes = new Dictionary<SubtitleInfo.Types.EEntity, CheckBox>
		{
			{ SubtitleInfo.Types.EEntity.SeTimestamp, new CheckBox("Button.CheckBox") },
			{ SubtitleInfo.Types.EEntity.SeCameraId, new CheckBox("Button.CheckBox") },
			{ SubtitleInfo.Types.EEntity.SeCameraName, new CheckBox("Button.CheckBox") },
			{ SubtitleInfo.Types.EEntity.SeAuthor, new CheckBox("Button.CheckBox") },
			{ SubtitleInfo.Types.EEntity.SeLocation, new CheckBox("Button.CheckBox") },
			{ SubtitleInfo.Types.EEntity.SeBookmark, new CheckBox("Button.CheckBox")},
			{ SubtitleInfo.Types.EEntity.AddEventSourceTitles, new CheckBox("Button.CheckBox") }
		};

		private ILabel _labelMainTitles;
		private ILabel _labelEventSourceTitles;

		private ILabel _labelFont;
		private ILabel _labelFontColor;
		private ILabel _labelMainOverlayMethod;
		private ILabel _labelEventSourceOverlayMethod;
		private ILabel _labelTextBackgroundColor;
		private ILabel _labelTextOpacity;

		private ICompositeBackgroundButton _mainOverlayMethodInfoIcon;
		private ICompositeBackgroundButton _eventSourceOverlayMethodInfoIcon;
		private UniversalWidget _mainSeparator;
		private UniversalWidget _eventSourceSeparator;

		/// <summary>
		/// Starts as the font button's own theme font, so createThemeFont has an em size to reuse
		/// before any font is chosen.
		/// </summary>
		private ThemeFont _themeFont;

		private Font _font;

		private ColorPicker _fontColor;
		private ColorPicker _textBackgroundColor;

		private CheckBox _checkBoxTimestamp;
		private CheckBox _checkBoxCameraId;
		private CheckBox _checkBoxCameraName;
		private CheckBox _checkBoxLocation;
		private CheckBox _checkBoxAuthor;
		private CheckBox _checkBoxBookmark;
		private CheckBox _checkBoxAddEventSourceTitles;

		private SpinEdit _textOpacityNumeric;

		/// <summary>
		/// Holds the last built cast. In snapshot formats it also keeps the overlay modes that the
		/// combos cannot show.
		/// </summary>
		private SubtitleInfo _subtitleCast;
		private EOutputFormat _format;
		private bool _isLive;
		private bool _canExportBookmark;

		/// <summary>
		/// Hides the apply and cancel buttons and starts the dialog hidden. It then captures the
		/// button's first text style font, which later theme fonts inherit their em size from.
		/// </summary>
		public TextOverlaySettingsDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer)
			: base(SKIN_ID, factory, renderer)
		{
			Caption = StringResources.ArchiveExportNotes_TextOverlaySettingsDialog_Caption;

			ApplyButton.IsVisible = false;
			CancelButton.IsVisible = false;

			IsVisible = false;

			_buttonFont.Padding = new Padding(20, 0, 10, 0);

			_themeFont = _buttonFont.GetTextStyle(0).FontParams.ThemeFont;
		}

		public bool CanExportBookmark
		{
			get => _canExportBookmark;
			set
			{
				if (_canExportBookmark == value) return;

				_canExportBookmark = value;

				// Before the skin is applied the separators do not exist yet, so layout is skipped
				// here. The stored flag is read the next time UpdateConstraint runs.
				if (!WasSkinApplied) return;

				UpdateConstraint();
			}
		}

		public SubtitleInfo SubtitleCast
		{
			get => _subtitleCast;
			// The value must not be null, because its Details are read right after the field is
			// set.
			set
			{
				_subtitleCast = value;

				// Handlers are detached first, so the programmatic IsChecked and SelectedData
				// changes below do not trigger updateSubtitleCast and overwrite the cast being
				// loaded.
				unsubscribeSubtitleCastControls();

				try
				{
					// Everything is cleared first, so only the entities listed in value.Details
					// end up checked.
					_subtitleCastCheckBoxes.Values.ForEach(ch => ch.IsChecked = false);

					foreach (var el in value.Details)
					{
						if (_subtitleCastCheckBoxes.TryGetValue(el, out var checkbox))
							checkbox.IsChecked = true;
					}

					_comboMainOverlayMethod.Items.Clear();
					_comboMainOverlayMethod.CreateItems(getOverlayMethodItems());
					_comboMainOverlayMethod.SelectedData = value.CommonInfoMode;

					_comboEventSourceOverlayMethod.Items.Clear();
					_comboEventSourceOverlayMethod.CreateItems(getOverlayMethodItems());
					_comboEventSourceOverlayMethod.SelectedData = value.StreamDataMode;
				}
				finally
				{
					// Done in finally, so the controls stay wired even if loading throws. Each
					// subscribe follows an unsubscribe, which keeps one handler per event.
					subscribeSubtitleCastControls();
				}
			}
		}

		private void subscribeSubtitleCastControls()
		{
			_comboMainOverlayMethod.ItemSelected += comboOverlayMethod_OnItemSelected;
			_comboEventSourceOverlayMethod.ItemSelected += comboOverlayMethod_OnItemSelected;
			_subtitleCastCheckBoxes.Values.ForEach(checkbox => checkbox.CheckedChanged += checkbox_CheckedChanged);
		}

		private void unsubscribeSubtitleCastControls()
		{
			_comboMainOverlayMethod.ItemSelected -= comboOverlayMethod_OnItemSelected;
			_comboEventSourceOverlayMethod.ItemSelected -= comboOverlayMethod_OnItemSelected;
			_subtitleCastCheckBoxes.Values.ForEach(checkbox => checkbox.CheckedChanged -= checkbox_CheckedChanged);
		}

		private void checkbox_CheckedChanged(object sender, EventArgs e)
		{
			updateSubtitleCast();
		}

		private void comboOverlayMethod_OnItemSelected(object sender, EventArgs e)
		{
			updateSubtitleCast();
		}

		/// <summary>
		/// Builds a new cast from the current control state instead of editing the old one. For
		/// example, with Timestamp and Author checked, the Details become None, SeTimestamp and
		/// SeAuthor.
		/// </summary>
		private void updateSubtitleCast()
		{
			// A None entry seeds the cast whatever the checkboxes say (as the quick export
			// settings do), so the rebuilt cast is never empty.
			var subtitleCast = new SubtitleInfo { Details = { SubtitleInfo.Types.EEntity.None } };

			foreach (var keyValue in _subtitleCastCheckBoxes)
			{
				if (keyValue.Value.IsChecked)
					subtitleCast.Details.Add(keyValue.Key);
			}

			// For RaiserExe and Screenshot the combos only offer Hard. The previous modes are
			// carried over, so switching back to a video format restores the user's earlier
			// choice.
			if (_format.In(EOutputFormat.RaiserExe, EOutputFormat.Screenshot))
			{
				subtitleCast.CommonInfoMode = _subtitleCast.CommonInfoMode;
				subtitleCast.StreamDataMode = _subtitleCast.StreamDataMode;
			}
			else
			{
				subtitleCast.CommonInfoMode = getOverlayMethod(_comboMainOverlayMethod);
				subtitleCast.StreamDataMode = getOverlayMethod(_comboEventSourceOverlayMethod);
			}

			_subtitleCast = subtitleCast;
		}

		private SubtitleInfo.Types.EMethod getOverlayMethod(ComboBox comboBox)
		{
			// Falls back to SmNone when nothing is selected or the selected data is not an
			// EMethod.
			return comboBox.SelectedData is SubtitleInfo.Types.EMethod method ? method : SubtitleInfo.Types.EMethod.SmNone;
		}

		public Font SubtitleFont
		{
			get => _font;
			set
			{
				// The theme font must be rebuilt before setFontStyle, which reads _themeFont. Only
				// the name and style come from the new font; the em size stays the one already in
				// _themeFont.
				_font = value;
				_themeFont = createThemeFont(value);
				setFontStyle();
				// The caption and tooltip show the family and point size, for example "Arial, 12".
				// The value must not be null.
				_buttonFont.Text = _buttonFont.ToolTipInfo.Title = $"{value.FontFamily.Name}, {value.Size}";
			}
		}

		public Color SubtitleColor
		{
			get => _fontColor.Color;
			set => _fontColor.Color = value;
		}

		public Color SubtitleBackgroundColor
		{
			get => _textBackgroundColor.Color;
			// Any color other than the named Transparent value is forced to full alpha, because
			// opacity is stored separately in SubtitleBackgroundColorOpacity.
			set => _textBackgroundColor.Color = value == Color.Transparent ? value : Color.FromArgb(255, value);
		}

		public byte SubtitleBackgroundColorOpacity
		{
			// Maps the 0 to 100 percent spin value onto 0 to 255 and truncates. For example, 50
			// gives 127.5, which becomes 127.
			get => (byte)(_textOpacityNumeric.Value / 100f * 255f);
			// Maps back with rounding, so 127 gives 49.8, which rounds to 50, and a round trip
			// keeps the percentage. 255 gives 100.
			set => _textOpacityNumeric.Value = (int)Math.Round(value / 255d * 100);
		}

		/// <summary>
		/// Needs SubtitleCast to be set first, since the stored modes are read for video formats.
		/// _isLive takes effect the next time UpdateConstraint runs.
		/// </summary>
		public void SetOutputFormat(EOutputFormat format, bool isLive)
		{
			_format = format;
			_isLive = isLive;

			var mainOverlay = getOverlayMethod(_comboMainOverlayMethod);
			var eventSourceOverlay = getOverlayMethod(_comboEventSourceOverlayMethod);

			// For video formats the modes come from the stored cast rather than the combos. The
			// combos may still hold only Hard from a previous snapshot format.
			if (!_format.In(EOutputFormat.RaiserExe, EOutputFormat.Screenshot))
			{
				mainOverlay = _subtitleCast.CommonInfoMode;
				eventSourceOverlay = _subtitleCast.StreamDataMode;
			}

			var items = format switch
			{
				EOutputFormat.RaiserExe => getSnapshotOverlayMethods(),
				EOutputFormat.Screenshot => getSnapshotOverlayMethods(),
				_ => getOverlayMethodItems(OverlayMethod.ItemsExceptNone)
			};

			var isFormatSupported = !format.In(EOutputFormat.RaiserExe, EOutputFormat.Screenshot);

			unsubscribeSubtitleCastControls();

			try
			{
				_comboMainOverlayMethod.Items.Clear();
				_comboMainOverlayMethod.Items.CreateItems(items);
				// If the previous mode is not offered, the first item is selected instead. For
				// example, switching to Screenshot leaves only Hard.
				_comboMainOverlayMethod.SelectedData = items.Any(m => m.Data.Equals(mainOverlay)) ? mainOverlay : items[0].Data;
				// In snapshot formats the combos show Hard but are disabled, and the info icons
				// are hidden.
				_comboMainOverlayMethod.IsEnabled = isFormatSupported;

				_comboEventSourceOverlayMethod.Items.Clear();
				_comboEventSourceOverlayMethod.Items.CreateItems(items);
				_comboEventSourceOverlayMethod.SelectedData = items.Any(m => m.Data.Equals(eventSourceOverlay)) ? eventSourceOverlay : items[0].Data;
				_comboEventSourceOverlayMethod.IsEnabled = isFormatSupported;

				_mainOverlayMethodInfoIcon.IsVisible = _eventSourceOverlayMethodInfoIcon.IsVisible = isFormatSupported;

				// Rebuilds the cast once, while the handlers are detached, so it reflects the
				// newly selected items.
				updateSubtitleCast();
			}
			finally
			{
				subscribeSubtitleCastControls();
			}
		}

		protected override void InitControls()
		{
			base.InitControls();

			_labelMainTitles = CreateCategoryLabel(StringResources.ArchiveExport_TextOverlaySettings_MainTiltes);

			_labelMainOverlayMethod = CreateLabel(StringResources.ArchiveExport_TextOverlaySettings_OverlayMethod);
			_labelMainOverlayMethod.AutoSize = true;


			_labelEventSourceTitles = CreateCategoryLabel(StringResources.ArchiveExport_TextOverlaySettings_EventSourceTiltes);

			_labelEventSourceOverlayMethod = CreateLabel(StringResources.ArchiveExport_TextOverlaySettings_OverlayMethod);
			_labelEventSourceOverlayMethod.AutoSize = true;


			_labelFont = CreateLabel(StringResources.ArchiveExport_TextOverlaySettings_Font);
			_labelFont.AutoSize = true;


			_labelFontColor = CreateLabel(StringResources.ArchiveExport_TextOverlaySettings_FontColor);
			_labelFontColor.AutoSize = true;

			_labelTextBackgroundColor = CreateLabel(StringResources.ArchiveExport_TextOverlaySettings_TextBackground);
			_labelTextBackgroundColor.AutoSize = true;


			_labelTextOpacity = CreateLabel(StringResources.ArchiveExport_TextOverlaySettings_TextOpacity);
			_labelTextOpacity.AutoSize = true;

			_mainOverlayMethodInfoIcon = createOverlayMethodInfoIcon();
			_eventSourceOverlayMethodInfoIcon = createOverlayMethodInfoIcon();

			// Named references into the dictionary, so the layout code can chain the checkboxes in
			// a fixed order.
			_checkBoxTimestamp = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.SeTimestamp];
			_checkBoxCameraId = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.SeCameraId];
			_checkBoxCameraName = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.SeCameraName];
			_checkBoxLocation = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.SeLocation];
			_checkBoxAuthor = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.SeAuthor];
			_checkBoxBookmark = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.SeBookmark];
			_checkBoxAddEventSourceTitles = _subtitleCastCheckBoxes[SubtitleInfo.Types.EEntity.AddEventSourceTitles];

			_checkBoxTimestamp.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Timestamp;
			_checkBoxCameraId.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_CameraId;
			_checkBoxCameraName.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_CameraName;
			_checkBoxLocation.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Location;
			_checkBoxAuthor.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Author;
			_checkBoxBookmark.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Bookmark;
			_checkBoxAddEventSourceTitles.Text = StringResources.ArchiveExport_TextOverlaySettings_AddEventSourceTiltes;

			_buttonFont.Click += buttonFont_Click;

			_fontColor = new ColorPicker(DEFAULT_TEXT_COLOR);
			// Recolors the font button caption in the chosen text color as soon as the color
			// changes.
			_fontColor.ValueChanged += (s, e) => setFontStyle();

			_textBackgroundColor = new ColorPicker(DEFAULT_BACKGROUND_TEXT_COLOR);

			_textOpacityNumeric = new SpinEdit(28);

			ContentPanel.Controls.Add(_labelMainTitles);
			ContentPanel.Controls.Add(_labelMainOverlayMethod);

			ContentPanel.Controls.Add(_labelEventSourceTitles);
			ContentPanel.Controls.Add(_labelEventSourceOverlayMethod);

			_subtitleCastCheckBoxes.Values.ForEach(ch => ContentPanel.Controls.Add(ch));

			ContentPanel.Controls.Add(_labelFont);
			ContentPanel.Controls.Add(_labelFontColor);

			ContentPanel.Controls.Add(this._buttonFont);
			ContentPanel.Controls.Add(_comboMainOverlayMethod);
			ContentPanel.Controls.Add(_comboEventSourceOverlayMethod);
			ContentPanel.Controls.Add(_fontColor);
		}

		protected override void UpdateConstraint()
		{
			base.UpdateConstraint();

			ContentPanelLayout.SetConstraint(Edge.TOP, _labelMainTitles, 8, Edge.TOP, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.LEFT, _labelMainTitles, 0, Edge.LEFT, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.RIGHT, _labelMainTitles, 0, Edge.RIGHT, ContentPanel);

			// The checkboxes form a vertical chain, each 5 pixels below the previous one.
			ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxTimestamp, 5, Edge.BOTTOM, _labelMainTitles);

			ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxCameraId, 5, Edge.BOTTOM, _checkBoxTimestamp);
			ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxCameraName, 5, Edge.BOTTOM, _checkBoxCameraId);
			ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxLocation, 5, Edge.BOTTOM, _checkBoxCameraName);
			ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxAuthor, 5, Edge.BOTTOM, _checkBoxLocation);

			ILayoutableControl last = _checkBoxAuthor;

			// The bookmark checkbox only joins the chain when bookmarks can be exported. Otherwise
			// it is hidden, and the font row anchors to Author.
			if (_canExportBookmark)
			{
				ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxBookmark, 5, Edge.BOTTOM, _checkBoxAuthor);
				last = _checkBoxBookmark;
				_checkBoxBookmark.IsVisible = true;
			}
			else
			{
				_checkBoxBookmark.IsVisible = false;
			}

			ContentPanelLayout.SetConstraint(Edge.TOP, _buttonFont, 5, Edge.BOTTOM, last);

			ContentPanelLayout.SetConstraint(Edge.LEFT, _buttonFont, 5, Edge.RIGHT, _labelFont);

			ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelFont, 0, Edge.VerticalCenter, _buttonFont);
			ContentPanelLayout.SetConstraint(Edge.LEFT, _labelFont, 0, Edge.LEFT, ContentPanel);

			ContentPanelLayout.SetConstraint(Edge.TOP, _labelFontColor, 0, Edge.TOP, _labelFont);
			ContentPanelLayout.SetConstraint(Edge.LEFT, _labelFontColor, 10, Edge.RIGHT, _buttonFont);

			ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _fontColor, 0, Edge.VerticalCenter, _buttonFont);
			ContentPanelLayout.SetConstraint(Edge.LEFT, _fontColor, 5, Edge.RIGHT, _labelFontColor);


			// The overlay method combos take the right half of the panel, and their labels sit at
			// the left edge, centered on the combo.
			ContentPanelLayout.SetConstraint(Edge.LEFT, _comboMainOverlayMethod, 0, Edge.HorizontalCenter, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.RIGHT, _comboMainOverlayMethod, 0, Edge.RIGHT, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.TOP, _comboMainOverlayMethod, 5, Edge.BOTTOM, _fontColor);

			ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelMainOverlayMethod, 0, Edge.VerticalCenter, _comboMainOverlayMethod);
			ContentPanelLayout.SetConstraint(Edge.LEFT, _labelMainOverlayMethod, 0, Edge.LEFT, ContentPanel);

			ContentPanelLayout.SetConstraint(Edge.LEFT, _mainOverlayMethodInfoIcon, 0, Edge.RIGHT, _labelMainOverlayMethod);
			ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _mainOverlayMethodInfoIcon, 0, Edge.VerticalCenter, _labelMainOverlayMethod);

			// _mainSeparator comes from OnSkinApplied, so this layout needs the skin to have been
			// applied.
			SetSeparatorConstraint(_mainSeparator, _comboMainOverlayMethod, 5);

			var compExpSources = new DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget[] { _labelEventSourceTitles, _checkBoxAddEventSourceTitles, _comboEventSourceOverlayMethod, _labelEventSourceOverlayMethod };

			// Sets the visibility of each event source control and of the event source separator
			// to not live. A live export shows no event source section.
			compExpSources.ForEach(c => c.IsVisible = _eventSourceSeparator.IsVisible = !_isLive);

			if (!_isLive)
			{
				ContentPanelLayout.SetConstraint(Edge.TOP, _labelEventSourceTitles, 8, Edge.BOTTOM, _mainSeparator);
				ContentPanelLayout.SetConstraint(Edge.LEFT, _labelEventSourceTitles, 0, Edge.LEFT, ContentPanel);
				ContentPanelLayout.SetConstraint(Edge.RIGHT, _labelEventSourceTitles, 0, Edge.RIGHT, ContentPanel);

				ContentPanelLayout.SetConstraint(Edge.TOP, _checkBoxAddEventSourceTitles, 10, Edge.BOTTOM, _labelEventSourceTitles);

				ContentPanelLayout.SetConstraint(Edge.LEFT, _comboEventSourceOverlayMethod, 0, Edge.HorizontalCenter, ContentPanel);
				ContentPanelLayout.SetConstraint(Edge.RIGHT, _comboEventSourceOverlayMethod, 0, Edge.RIGHT, ContentPanel);
				ContentPanelLayout.SetConstraint(Edge.TOP, _comboEventSourceOverlayMethod, 5, Edge.BOTTOM, _checkBoxAddEventSourceTitles);

				ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _labelEventSourceOverlayMethod, 0, Edge.VerticalCenter, _comboEventSourceOverlayMethod);
				ContentPanelLayout.SetConstraint(Edge.LEFT, _labelEventSourceOverlayMethod, 0, Edge.LEFT, ContentPanel);

				ContentPanelLayout.SetConstraint(Edge.LEFT, _eventSourceOverlayMethodInfoIcon, 0, Edge.RIGHT, _labelEventSourceOverlayMethod);
				ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _eventSourceOverlayMethodInfoIcon, 0, Edge.VerticalCenter, _labelEventSourceOverlayMethod);

				SetSeparatorConstraint(_eventSourceSeparator, _comboEventSourceOverlayMethod, 5);
			}
		}

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();

			// Separators are created only once the skin is applied; UpdateConstraint anchors both
			// sections to them.
			_mainSeparator = CreateSeparator();
			_eventSourceSeparator = CreateSeparator();
		}

		protected override void OnLayoutValidated()
		{
			base.OnLayoutValidated();

			// Width left in the font row after 40 pixels of spacing, both labels and the color
			// picker, capped at 150. For example, a 400 pixel panel with widths 50, 70 and 30
			// leaves 210, which is capped to 150.
			var maxWidth = Math.Min(ContentPanel.Width - 40 - _labelFont.Width - _labelFontColor.Width - _fontColor.Width, BUTTON_FONT_MAX_WIDTH);

			_buttonFont.MaximumSize = new Size(maxWidth, _buttonFont.MaximumSize.Height);

			// The labels share the left half with the info icon. For example, a 400 pixel panel
			// with a 16 pixel icon allows 164 pixels.
			_labelEventSourceOverlayMethod.MaximumSize = _labelMainOverlayMethod.MaximumSize =
				new Size(ContentPanel.Width / 2 - 20 - _mainOverlayMethodInfoIcon.Width, _labelMainOverlayMethod.MaximumSize.Height);
		}

		private ItemDescription[] getSnapshotOverlayMethods()
		{
			// Snapshot formats are offered the Hard method only.
			return getOverlayMethodItems(new[] { OverlayMethod.Hard });
		}

		private ItemDescription[] getOverlayMethodItems(IEnumerable<OverlayMethod> items = null)
		{
			// A null argument means every method except None. Each item carries its EMethod as
			// data, which getOverlayMethod reads back.
			return (items ?? OverlayMethod.ItemsExceptNone).Select(item => new ItemDescription(item.Text, item.Method)).ToArray();
		}

		private void setFontStyle()
		{
			var fontParams = new FontParams(_themeFont, SubtitleColor);

			_buttonFont.SetTextStyle(new TextStyle(fontParams, Layouts.Alignment.LEFT));
		}

		private ThemeFont createThemeFont(Font font)
		{
			// Takes the name and style from the chosen font but keeps the current em size, in
			// pixels.
			return new ThemeFont(new ThemeFontName(font.Name), _themeFont.EmSize, font.Style, null, GraphicsUnit.Pixel);
		}

		private ICompositeBackgroundButton createOverlayMethodInfoIcon()
		{
			// The tooltip text is the soft method resource, formatted with the MKV, MP4 and EXE
			// list and with AVI, then a blank line, then the hard method resource.
			var infoText = StringResources.ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodSoft_ToolTipFormat(
					string.Join(", ", ExportFormat.MKV, ExportFormat.MP4, ExportFormat.EXE), ExportFormat.AVI)
					+ Environment.NewLine
					+ Environment.NewLine
					+ StringResources.ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodHard_ToolTip;

			return CreateInfoIcon(StringResources.ArchiveExport_TextOverlaySettings_OverlayMethod, infoText);
		}

		private void buttonFont_Click(object sender, EventArgs e)
		{
			// The font dialog opens with the current font and is disposed when the handler exits.
			// Only OK assigns the result, through SubtitleFont, so the caption and style update
			// too.
			using var dialog = new FontDialog { Font = SubtitleFont };

			if (dialog.ShowDialog() == DialogResult.OK)
				SubtitleFont = dialog.Font;
		}
	}
}
