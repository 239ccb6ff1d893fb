/*
 * Panel that edits one script record through a name box, an always/never start-mode selector, and
 * a multiline body with a load-from-file button. Assigning DataSource rebuilds the table layout
 * and copies the record into the controls. After that, any edit in the name, mode or body control
 * copies all three values back into the record, marks it modified and raises the panel's events.
 * Both directions go through one link built from fillData and fillControls. Resizing keeps the
 * body box filling the height left by the other rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class ScriptPanel : ScrollPanel
    {
        private readonly Label _labelName;
        private readonly TextBox _boxName;

        private readonly Label _labelStartMode;
        private readonly ComboBox _boxStartMode;

        private readonly Label _labelBody;
        private readonly MultilineTextBox _boxBody;
        private readonly Button _buttonLoadFromFile;

        private readonly TableLayout _layout;

        /// <summary>
        /// The link is built with fillData as its first side and fillControls as its second.
        /// Control edits call FillFirst, and a new data source calls FillSecond.
        /// </summary>
        private readonly TwoSourcesLink _dataControlsLink;

        private ScriptDataSource _dataSource;

        public ScriptPanel()
        {
            _dataControlsLink = new TwoSourcesLink(fillData, fillControls);

            _labelName = new Label(StringResources.MacroName) { Name = "_labelName" };
            _boxName = new TextBox(true, true) { Name = "_boxName" };
            _boxName.TextChanged += onChanged;
            _labelStartMode = new Label(StringResources.MacroMode) { Name = "_labelStartMode" };
            _boxStartMode = new ComboBox()
            {
                ReadOnly = true,
                NeedSelection = true,
                Name = "_boxStartMode"
            };
            _boxStartMode.ItemSelected += onChanged;
            _boxStartMode.MinimumSize = new Size(60, _boxStartMode.MinimumSize.Height);

            _labelBody = new Label(StringResources.Scripts_Content) { Name = "_labelBody" };
            _labelBody.Margin = new Padding(0, 3, 0, 0);
            _boxBody = new MultilineTextBox(true, true) { Name = "_boxBody" };
            _boxBody.TextChanged += onChanged;

            _buttonLoadFromFile = new Button("Button.Color.grayBTN", false, false, false, true)
                                  {
                                      Text = StringResources.Scripts_LoadFromFile,
                                      Name = "_buttonLoadFromFile"
                                  };
            _buttonLoadFromFile.Click += buttonLoadFromFile_Click;
            
            _layout = new TableLayout
            {
                Padding = new Padding(8, 8, 0, 0)
            };

            // Labels get the colored text style, and list items switch to the plain label style
            // when checked.
            var style = new Style()
                        .Set<Label>(l => l.SetStyle(Styles.Fonts.COLORED_LABEL_TEXT))
                        .Set<ItemListView>(l => l.Image = "Button.ItemsBackgroundLight")
                        .Set<ListItem>(item => item.Panel.SetTextStyle(item.Panel.IsChecked ? Styles.Fonts.LABEL_TEXT : Styles.Fonts.COLORED_LABEL_TEXT));

            SetStyle(style);
        }

        public event EventHandler ModifiedChanged;
        public event EventHandler NameChanged;

        public ScriptDataSource DataSource
        {
            get {
                return _dataSource;
            }
            set
            {
                // Only a different object is taken. A null source is stored, but the controls keep
                // showing the previous record's values.
                if (DataSource != value)
                {
                    _dataSource = value;
                    if (_dataSource == null)
                    {
                        return;
                    }

                    updateMacroType();

                    _dataControlsLink.FillSecond(null);
                }
            }
        }

        private void buttonLoadFromFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Filter = FileFilterHelper.GetFilesFilter(new Dictionary<string, string[]>
                {
                    { StringResources.Scripts_ScriptFiles, new[]{"py"} },
                    { StringResources.FilterName_TextFiles, new[]{"txt"} },
                    { StringResources.FilterName_AllFiles, new[]{"*"} }
                });

                // The dialog is owned by the form hosting the root pane; cancelling leaves the
                // body untouched.
                if (openDialog.ShowDialog(GetRootPane().PeerContainer.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                using (var stream = File.OpenText(openDialog.FileName))
                {
                    // The whole file replaces the body box text; nothing here writes to the record
                    // itself.
                    _boxBody.Text = stream.ReadToEnd();
                }
            }
        }

        private void onChanged(object sender, EventArgs e)
        {
            _dataControlsLink.FillFirst(null);
        }

        private void fillControls()
        {
            // Mode items are recreated on each fill, mapping "always" to ENABLED and "never" to
            // DISABLED; the record's Enabled flag picks the selection.
            _boxStartMode.CreateItems(new[]
                                      {
                                          new ItemDescription(StringResources.MacroModeAlways, GuiMacro.StartMode.ENABLED),
                                          new ItemDescription(StringResources.MacroModeNever, GuiMacro.StartMode.DISABLED)
                                      });

            _boxName.Text = DataSource.Name;
            _boxStartMode.SelectedData = DataSource.Enabled ? GuiMacro.StartMode.ENABLED : GuiMacro.StartMode.DISABLED;

            _boxBody.Text = DataSource.Body;
        }

        private void fillData()
        {
            // With no record attached, control edits are ignored.
            if (DataSource == null)
            {
                return;
            }
            // NameChanged is raised only when the text really differs from the stored name, while
            // ModifiedChanged follows every edit.
            if(DataSource.Name != _boxName.Text)
            {
                DataSource.Name = _boxName.Text;
                CallHelper.Call(this, NameChanged);
            }
            DataSource.Enabled = (GuiMacro.StartMode)_boxStartMode.SelectedData == GuiMacro.StartMode.ENABLED;
            DataSource.Body = _boxBody.Text;

            // Setting IsModified also raises the record's own EditingStatusChanged. The record
            // then shows Changed after any edit, even one that restores the old text.
            DataSource.IsModified = true;
            CallHelper.Call(ModifiedChanged, this);
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();

            _boxBody.MinimumSize = GetSizeForScriptBody();
        }

        private Size GetSizeForScriptBody()
        {
            // The body gets the height left after the name row, the button row and twice the top
            // padding; e.g. 400 - 24 - 26 - 2*8 = 334.
            return new Size(0, Size.Height - _boxName.Height - _buttonLoadFromFile.Height - _layout.Padding.Top * 2);
        }

        private void updateMacroType()
        {
            // Labels sit in column 0, and the name box and mode selector fill row 0. The body
            // spans columns 1 to 3 on row 1, with the load button under it on row 2.
            _layout.Clear();

            _layout.Add(_labelName, 0, 0, 1, 1, Alignment.LEFT);
            _layout.Add(_boxName, 1, 0, null);
            _layout.Add(_labelStartMode, 2, 0, null);
            _layout.Add(_boxStartMode, 3, 0, null);
            _layout.Add(_labelBody, 0, 1, 1, 1, Alignment.LEFT_TOP);
            _layout.Add(_boxBody, 1, 1, 3, 1, null);
            _layout.Add(_buttonLoadFromFile, 1, 2, 1, 1, Alignment.LEFT);

            _boxBody.MinimumSize = GetSizeForScriptBody();
            // Content is cleared first, so assigning the same layout object is a change rather
            // than a repeat of the current value.
            Content = null;
            Content = _layout;
        }
    }
}
