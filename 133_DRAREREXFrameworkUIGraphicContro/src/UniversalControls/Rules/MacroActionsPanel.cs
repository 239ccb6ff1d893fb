/*
 * Edits one macro held by a MacroDataSource, with header controls (name, start mode, arm mode,
 * heartbeat, random, menu options) above a MacroRulesView that edits the rules. Assigning
 * DataSource rebuilds the layout for the macro type and then loads the macro into the controls
 * through a two-way link. Each control edit writes back into DataSource.Macro, marks it modified
 * and raises ModifiedChanged. Rule edits in the view reach the macro's IsModified and IsValid
 * flags through the view's own events. The change handlers use DataSource.Macro directly, so they
 * expect DataSource to be set with a Root that supplies time zones.
 */
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MacroActionsPanel : ScrollPanel
    {
        /// <summary>
        /// Raised after a header edit or a rules-view modification change, once
        /// DataSource.Macro.IsModified has been updated.
        /// </summary>
        public event EventHandler ModifiedChanged;
        /// <summary>
        /// Raised only from fillData, and only when the typed name differs from the stored one.
        /// </summary>
        public event EventHandler MacroNameChanged;

        /// <summary>
        /// Pairs fillData (passed first) with fillControls (passed second); the DataSource setter
        /// calls FillSecond and onChanged calls FillFirst.
        /// </summary>
        private readonly TwoSourcesLink _dataControlsLink;

        private readonly MacroRulesView _rulesView = new MacroRulesView();

        private readonly Label _labelName = new Label(StringResources.MacroName);
        private readonly TextBox _boxName = new TextBox(true, true);
        private readonly Label _labelStartMode = new Label(StringResources.MacroMode + ":");
        /// <summary>
        /// Holds the two fixed modes, Always and Never, followed by one item per time zone;
        /// choosing a time zone item means TIMEZONE mode.
        /// </summary>
        private readonly ComboBox _boxStartMode = new ComboBox { ReadOnly = true, NeedSelection = true };
        private readonly Label _labelHeartbeat = new Label(StringResources.AutomaticRule_Heartbeat + ":");
        private readonly TimeEdit _editHeartbeat = new TimeEdit();
        private readonly Label _labelCameraMenu = new Label(StringResources.AutomaticRule_AddToCameraMenu + ":");
        private readonly ComponentTreeComboBox _comboCameraMenu = new ComponentTreeComboBox { ShowCheckBoxes = true, Name = nameof(_comboCameraMenu) };
        private readonly CheckBox _checkRandom = new CheckBox("Button.CheckBox", Styles.Fonts.COLORED_LABEL_TEXT) { Text = StringResources.AutomaticRule_Random };
        private readonly CheckBox _checkAddToMenu = new CheckBox("Button.CheckBox", Styles.Fonts.COLORED_LABEL_TEXT, true) { Text = StringResources.AutomaticRule_AddToGeneralMenu };

        private readonly CheckBox _boxArmMode = new CheckBox("Button.CheckBox", Styles.Fonts.COLORED_LABEL_TEXT, true) { Text = StringResources.AutomaticRule_Handle_OnProtectionOnly };

        private readonly TableLayout _layout = new TableLayout
        {
            Padding = new Padding(8, 8, 0, 0)
        };


        public MacroActionsPanel()
        {
            _dataControlsLink = new TwoSourcesLink(fillData, fillControls);

            // Name, start mode and arm mode go through the link into fillData; heartbeat, random,
            // add-to-menu and camera bindings have their own handlers that update single fields.
            _boxName.TextChanged += onChanged;
            _boxStartMode.ItemSelected += onChanged;
            _boxArmMode.CheckedChanged += onChanged;
            _boxArmMode.Padding = new Padding(3, 0, 0, 0);

            _comboCameraMenu.SelectionChanged += cameraBindings_SelectionChanged;

            _rulesView.SetStyle(new Style().Set<Label>(null));

            // Checked items use LABEL_TEXT unless they are CheckListItem; unchecked items and
            // check-list items use COLORED_LABEL_TEXT.
            var style =
                new Style()
                    .Set<Label>(l => l.SetStyle(new TextStyle(Styles.Fonts.COLORED_LABEL_TEXT, Alignment.RIGHT)))
                    .Set<ItemListView>(l => l.Image = "Button.ItemsBackgroundLight")
                    .Set<ListItem>(item =>
                        item.Panel.SetTextStyle(
                            !item.Panel.IsChecked || item is CheckListItem
                                ? Styles.Fonts.COLORED_LABEL_TEXT
                                : Styles.Fonts.LABEL_TEXT,
                            0, Styles.Fonts.COLORED_LABEL_TEXT));

            SetStyle(style);

            _rulesView.ValidationStateUpdated += onValidationStateUpdated;
            _rulesView.ModifiedChanged += onModifiedChanged;
            _rulesView.NewItemAdded += onNewItemAdded;

            _editHeartbeat.SetTimeOnly();
            _editHeartbeat.ValueChanged += editHeartbeat_ValueChanged;

            _checkRandom.CheckedChanged += checkRandom_CheckedChanged;
            _checkAddToMenu.CheckedChanged += checkAddToMenu_CheckedChanged;
        }

        public MacroDataSource DataSource
        {
            get => _rulesView.DataSource as MacroDataSource;
            set
            {
                // Reassigning the same source does nothing, so the layout and controls are not
                // rebuilt.
                if (DataSource != value)
                {
                    _rulesView.DataSource = value;

                    // With no source or no time zone manager, the view keeps the new source, but
                    // the header is neither laid out nor filled, because fillControls enumerates
                    // the time zones.
                    if (DataSource?.TimeZoneManager == null)
                        return;

                    // The layout is built before the controls are loaded. The rules view then
                    // takes the macro's stored modified flag, and the macro takes the view's
                    // validity.
                    updateMacroType();
                    _dataControlsLink.FillSecond();
                    _rulesView.IsModified = DataSource.Macro.IsModified;

                    updateValidationState();
                }
            }
        }

        private void onChanged(object sender, EventArgs e)
        {
            _dataControlsLink.FillFirst();
        }

        /// <summary>
        /// Loads DataSource.Macro into the header controls. Controls with direct handlers are
        /// detached while their values are set, because those handlers would mark the macro
        /// modified and raise ModifiedChanged during a plain load.
        /// </summary>
        private void fillControls()
        {
            _boxStartMode.CreateItems
                (new ItemDescription(StringResources.MacroModeAlways, GuiMacro.StartMode.ENABLED),
                 new ItemDescription(StringResources.MacroModeNever, GuiMacro.StartMode.DISABLED)
                );

            foreach (var timezone in DataSource.TimeZoneManager.TimeZones.Items)
                _boxStartMode.Items.Add(timezone.Name, timezone);

            var gm = DataSource.Macro;

            _boxName.Text = gm.Name;

            // TIMEZONE mode selects the item whose TimeZone Id equals gm.TimeZone; if no item
            // matches, the selection becomes null.
            if (gm.Mode == GuiMacro.StartMode.TIMEZONE)
                _boxStartMode.Selected = _boxStartMode.Items.FirstOrDefault(item => item.Data is Norvivio.Bl.Tz.TimeZone tz && tz.Id == gm.TimeZone);
            else
                _boxStartMode.SelectedData = gm.Mode;

            _boxArmMode.IsChecked = gm.OnlyIfArmed;
            _editHeartbeat.ValueChanged -= editHeartbeat_ValueChanged;
            _editHeartbeat.Duration = gm.Heartbeat;
            _editHeartbeat.ValueChanged += editHeartbeat_ValueChanged;

            _checkRandom.CheckedChanged -= checkRandom_CheckedChanged;
            _checkRandom.IsChecked = gm.IsRandom;
            _checkRandom.CheckedChanged += checkRandom_CheckedChanged;
            _checkAddToMenu.CheckedChanged -= checkAddToMenu_CheckedChanged;
            _checkAddToMenu.IsChecked = gm.IsAddToMenu;
            _checkAddToMenu.CheckedChanged += checkAddToMenu_CheckedChanged;

            _comboCameraMenu.SelectionChanged -= cameraBindings_SelectionChanged;

            // Camera bindings apply only to CONTINUOUS and MACRO types; for other types the combo
            // gets no source and no value.
            if (gm.Type.In(GuiMacro.MacroType.CONTINUOUS, GuiMacro.MacroType.MACRO))
            {
                _comboCameraMenu.Text = string.Empty;
                _comboCameraMenu.Value = gm.CameraBindings;

                _comboCameraMenu.Source = new GroupComponentPropertyView.ComponentDataSource(DataSource.GroupComponentDataSource);
            }
            else
            {
                _comboCameraMenu.Source = null;
                _comboCameraMenu.Value = null;
            }

            _comboCameraMenu.SelectionChanged += cameraBindings_SelectionChanged;
        }

        /// <summary>
        /// Copies every header control into DataSource.Macro. It marks the macro modified and
        /// raises ModifiedChanged on each call.
        /// </summary>
        private void fillData()
        {
            var gm = DataSource.Macro;

            if (gm.Name != _boxName.Text)
            {
                gm.Name = _boxName.Text;
                this.Call(MacroNameChanged);
            }


            // Only the two fixed items carry a StartMode, so a time zone item, or no selection,
            // gives TIMEZONE. Example: choosing a time zone item stores Mode = TIMEZONE and
            // TimeZone = that zone's Id; with nothing selected, Mode is TIMEZONE and TimeZone is
            // empty.
            if (_boxStartMode.SelectedData is GuiMacro.StartMode mode)
                gm.Mode = mode;
            else
                gm.Mode = GuiMacro.StartMode.TIMEZONE;

            // ENABLED and DISABLED store an empty time zone id, so an earlier id is dropped when
            // the mode changes.
            gm.TimeZone = gm.Mode == GuiMacro.StartMode.TIMEZONE && _boxStartMode.Selected != null ? (_boxStartMode.SelectedData as Norvivio.Bl.Tz.TimeZone)?.Id : string.Empty;

            gm.OnlyIfArmed = _boxArmMode.IsChecked;

            gm.Heartbeat = _editHeartbeat.Duration;

            gm.IsRandom = _checkRandom.IsChecked;
            gm.IsAddToMenu = _checkAddToMenu.IsChecked;

            gm.CameraBindings = _comboCameraMenu.Value;

            DataSource.Macro.IsModified = true;

            this.Call(ModifiedChanged);
        }

        /// <summary>
        /// Like the heartbeat, random and camera handlers, this sets one field, marks the macro
        /// modified and raises ModifiedChanged without going through fillData.
        /// </summary>
        private void checkAddToMenu_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.Macro.IsAddToMenu = _checkAddToMenu.IsChecked;
            DataSource.Macro.IsModified = true;

            ModifiedChanged.Call(this);
        }

        private void cameraBindings_SelectionChanged(object sender, EventArgs e)
        {
            DataSource.Macro.CameraBindings = _comboCameraMenu.Value;
            DataSource.Macro.IsModified = true;

            ModifiedChanged.Call(this);
        }

        private void editHeartbeat_ValueChanged(object sender, EventArgs e)
        {
            // Clamps the entry: a duration shorter than GuiMacro.MINIMUM_HEARTBEAT is raised to
            // that minimum in the editor before it is stored.
            if (_editHeartbeat.Duration < GuiMacro.MINIMUM_HEARTBEAT)
                _editHeartbeat.Duration = GuiMacro.MINIMUM_HEARTBEAT;

            DataSource.Macro.Heartbeat = _editHeartbeat.Duration;
            DataSource.Macro.IsModified = true;

            ModifiedChanged.Call(this);
        }

        private void checkRandom_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.Macro.IsRandom = _checkRandom.IsChecked;
            DataSource.Macro.IsModified = true;

            ModifiedChanged.Call(this);
        }

        /// <summary>
        /// Copies the rules view's flag into the macro, so this path can clear IsModified as well
        /// as set it; validity is refreshed first.
        /// </summary>
        private void onModifiedChanged(object sender, EventArgs e)
        {
            updateValidationState();

            DataSource.Macro.IsModified = _rulesView.IsModified;

            ModifiedChanged.Call(this);
        }

        private void onValidationStateUpdated(object sender, EventArgs e)
        {
            updateValidationState();
        }

        /// <summary>
        /// Does nothing when no source is set; otherwise the macro's IsValid follows the rules
        /// view.
        /// </summary>
        private void updateValidationState()
        {
            if (DataSource != null)
                DataSource.Macro.IsValid = _rulesView.IsValid;
        }

        /// <summary>
        /// Runs the panel's vertical auto-scroll whenever the rules view reports an added item.
        /// </summary>
        private void onNewItemAdded(object sender, EventArgs e)
        {
            YDimensionAutoScroll();
        }

        /// <summary>
        /// Shows and places the header controls by macro type. DETECTOR_RULE gets start mode and
        /// arm mode. CONTINUOUS and MACRO get name, camera menu, start mode and add-to-menu. Only
        /// CONTINUOUS adds heartbeat and random. Other types show just name and start mode. The
        /// rules view always comes last.
        /// </summary>
        private void updateMacroType()
        {
            var isDetectorRule = DataSource.Macro.Type == GuiMacro.MacroType.DETECTOR_RULE;
            var isMacro = DataSource.Macro.Type == GuiMacro.MacroType.CONTINUOUS || DataSource.Macro.Type == GuiMacro.MacroType.MACRO;
            var isContinuous = DataSource.Macro.Type == GuiMacro.MacroType.CONTINUOUS;

            _labelName.IsVisible = !isDetectorRule;
            _boxName.IsVisible = !isDetectorRule;
            _boxArmMode.IsVisible = isDetectorRule;

            _labelHeartbeat.IsVisible = isContinuous;
            _editHeartbeat.IsVisible = isContinuous;

            _checkRandom.IsVisible = isContinuous;

            _checkAddToMenu.IsVisible = isMacro;

            _labelCameraMenu.IsVisible = isMacro;
            _comboCameraMenu.IsVisible = isMacro;

            // The grid is cleared and refilled each time, so switching types leaves no cells from
            // the previous layout.
            _layout.Clear();

            if (isDetectorRule)
            {
                _layout.Add(_labelStartMode, 0, 0, Alignment.RIGHT);
                _layout.Add(_boxStartMode, 1, 0);
                _layout.Add(_boxArmMode, 0, 1, 2, 1);
                _layout.Add(_rulesView, 0, 2, 2, 1);
            }
            else
            {
                _layout.Add(_labelName, 0, 0, Alignment.RIGHT);
                _layout.Add(_boxName, 1, 0, 2, 1);

                _layout.Add(_labelCameraMenu, 3, 0, Alignment.RIGHT);
                _layout.Add(_comboCameraMenu, 4, 0);

                _layout.Add(_labelStartMode, 0, 1, Alignment.RIGHT);
                _layout.Add(_boxStartMode, 1, 1, 2, 1);

                _layout.Add(_checkAddToMenu, 4, 1);

                if (isContinuous)
                {
                    _layout.Add(_labelHeartbeat, 0, 2, Alignment.RIGHT);
                    _layout.Add(_editHeartbeat, 1, 2);
                    _layout.Add(_checkRandom, 2, 2);
                }

                // The rules view spans all five columns in the row below the header.
                _layout.Add(_rulesView, 0, 3, 5, 1);
            }

            // Clearing Content first makes the next assignment a real change, even though _layout
            // is the same instance.
            Content = null;
            Content = _layout;
        }

        public override DRAREREX.Framework.Utility.CustomUIA.HelpText HelpText
        {
            get
            {
                return base.HelpText;
            }
        }
    }

}
