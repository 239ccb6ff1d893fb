/*
 * Edits domain bookmark settings: a maximum duration in hours, a mandatory protection flag, a
 * retention period, and a list of bookmark categories. UpdateEditor loads an
 * IDomainBookmarkSettings into the controls and into a DataTable bound to the grid, and the public
 * properties read the values back. Removed categories that carry an Etag are moved into
 * _deletedCategories, so the Categories getter can report them with Remove=true after the
 * remaining rows. DataRow versions mark which rows came from the server: accepted rows keep their
 * saved name and Etag as the Original version, and the delete and end-edit handlers read that
 * version. Edits are reported through OnPropertyChanged.
 */
using Norvivio.Bl.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed class DomainBookmarkSettingsEditor : BaseGeneralSettingsEditor
    {
        /// <summary>
        /// Backing table with string columns Id, Name and Etag, bound to the grid through its
        /// DefaultView. A row's state (Added or Unchanged) and its Original version tell saved
        /// categories from new ones.
        /// </summary>
        private DataTable _categories;
        private IContainer components;
        private Label3D _maxDurationHoursLabel;
        private HeaderLabel3D _generalParametersLabel;
        private Panel _bookmarkPanel;
        private NonFlickerTableLayoutPanel _substrateLayoutPanel;
        private Label3D _maxDurationHoursNumericLabel;
        private NumericUpDown _maxDurationHoursNumeric;
        private NonFlickerTableLayoutPanel _maxDurationHoursPanel;
        private CustomCheckBox _mandatoryProtectionLabelCheckBox;
        private Label _mandatoryProtectionLabel;
        private Label _retentionPeriodLabel;
        private NonFlickerTableLayoutPanel _retentionPeriodPanel;
        private NumericUpDown _retentionPeriodNumeric;
        private Label3D _retentionPeriodDaysLabel;
        private RadioButton _retentionPeriodIndefinitelyRadioButton;
        private RadioButton _retentionPeriodRadioButton;
        private HeaderLabel3D _categoriesHeaderLabel;
        private NonFlickerTableLayoutPanel _categoriesLayoutPanel;
        private TextBoxWithHintText _categoryTextBox;
        private ThemeableButton _addCategoryButton;
        private DataGridView _dataGridView;
        private DataGridViewTextBoxColumn _columnId;
        private DataGridViewTextBoxColumn _columnName;
        private ButtonStyleImageColumn _columnRemove;
        private DataGridViewTextBoxColumn _columnEtag;
        /// <summary>
        /// Server-held categories (those with an Etag) removed in this session. It is emptied by
        /// UpdateEditor, and an entry leaves it when a category with the same exact name is added
        /// again or renamed to.
        /// </summary>
        private readonly List<BookmarkCategory> _deletedCategories = new List<BookmarkCategory>();

        /// <summary>
        /// InitializeComponent must run first, because setupControls uses the controls it creates
        /// to build and bind the category table.
        /// </summary>
        public DomainBookmarkSettingsEditor()
        {
            InitializeComponent();
            setupControls();
            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        /// <summary>
        /// When the license service reports storage volume protection as unavailable, this removes
        /// the protection and retention controls (rows 1 and 2 of the layout) the first time the
        /// panel is shown. Setting RowCount to 1 makes the check fail afterwards, so the removal
        /// runs once.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if ((!Visible) || (_substrateLayoutPanel.RowCount == 1) || ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable) return;
            _substrateLayoutPanel.Controls.Remove(_retentionPeriodPanel);
            _substrateLayoutPanel.Controls.Remove(_retentionPeriodLabel);
            _substrateLayoutPanel.Controls.Remove(_mandatoryProtectionLabelCheckBox);
            _substrateLayoutPanel.Controls.Remove(_mandatoryProtectionLabel);
            _substrateLayoutPanel.RowCount = 1;
        }

        /// <summary>
        /// The setter assigns NumericUpDown.Value, which throws when the value is outside
        /// Minimum..Maximum, so UpdateEditor sets the bounds first. The suffix is refreshed
        /// directly because ValueChanged does not fire when the value is unchanged.
        /// </summary>
        public int MaxDurationHours
        {
            get => (int)_maxDurationHoursNumeric.Value;
            private set
            {
                _maxDurationHoursNumeric.Value = value;
                updateHoursSuffix();
            }
        }

        public bool MandatoryProtection
        {
            get => _mandatoryProtectionLabelCheckBox.Checked;
            private set => _mandatoryProtectionLabelCheckBox.Checked = value;
        }

        /// <summary>
        /// Any value other than Indefinitely reads back as DaysScale. The setter checks one radio
        /// button and clears the other.
        /// </summary>
        public ERetentionPeriodDisplayMode RetentionPeriodType
        {
            get
            {
                if (_retentionPeriodIndefinitelyRadioButton.Checked) return ERetentionPeriodDisplayMode.Indefinitely;
                return ERetentionPeriodDisplayMode.DaysScale;
            }
            private set
            {
                _retentionPeriodIndefinitelyRadioButton.Checked = (value == ERetentionPeriodDisplayMode.Indefinitely);
                _retentionPeriodRadioButton.Checked = !_retentionPeriodIndefinitelyRadioButton.Checked;
            }
        }

        /// <summary>
        /// Same range rule as MaxDurationHours: the bounds come from UpdateEditor's
        /// MaxAllowedRetentionPeriod.
        /// </summary>
        public int RetentionPeriod
        {
            get => (int)_retentionPeriodNumeric.Value;
            private set
            {
                _retentionPeriodNumeric.Value = value;
                updateRetentionPeriodDaysSuffix();
            }
        }

        /// <summary>
        /// Builds a new list of the names on each call, so callers get a snapshot.
        /// </summary>
        public IReadOnlyList<string> DeletedCategoryNames => _deletedCategories.Select(c => c.Name).ToList().AsReadOnly();

        /// <summary>
        /// Updated and added categories are returned with flag Remove=false
        /// Deleted from server categories are returned with flag Remove=true
        /// </summary>
        public BookmarkCategory[] Categories
        {
            // Name values are trimmed. Deleted entries keep Id and Name but not Etag. Example:
            // rows A (Etag e1) and B (new), with C deleted, give [A,false], [B,false], [C,true].
            get
            {
                var newOrUpdatedCategories = _categories.Select().Select(row => new BookmarkCategory
                {
                    Id = row[_columnId.DataPropertyName].ToString(),
                    Name = row[_columnName.DataPropertyName].ToString().Trim(),
                    Remove = false,
                    Etag = row[_columnEtag.DataPropertyName].ToString(),
                });

                var deletedFromServer = _deletedCategories.Select(c => new BookmarkCategory
                {
                    Id = c.Id,
                    Name = c.Name,
                    Remove = true,
                });
                return newOrUpdatedCategories.Concat(deletedFromServer).ToArray();
            }
        }

        private void setupControls()
        {
            // Skipped in the designer, so no resource text, table or binding is set up there.
            if (DesignMode) return;

            AssignText(_generalParametersLabel, StringResources.DomainBookmarkSettingsEditor_GeneralSettings);
            AssignText(_categoriesHeaderLabel, StringResources.DomainBookmarkSettingsEditor_CategoriesSettings);
            AssignText(_maxDurationHoursLabel, StringResources.BookmarkDialog_MaxDurationHours);
            AssignText(_maxDurationHoursNumericLabel, StringResources.Hours2);
            AssignText(_mandatoryProtectionLabel, StringResources.BookmarkDialog_MandatoryProtection);
            AssignText(_retentionPeriodLabel, StringResources.BookmarkDialog_RetentionPeriod);
            AssignText(_retentionPeriodIndefinitelyRadioButton, StringResources.BookmarkDialog_Protect_Indefinitely);
            AssignText(_retentionPeriodDaysLabel, StringResources.Days2);
            AssignText(_retentionPeriodRadioButton, StringResources.BookmarkDialog_Protect_For);
            AssignText(_addCategoryButton, StringResources.ListEditor_AddButton);
            // Matches the grid column's MaxInputLength of 64, so names typed in either place have
            // the same limit.
            _categoryTextBox.MaxLength = 64;
            _categoryTextBox.HintText = StringResources.DomainBookmarkSettingsEditor_AddCategory_HintText;

            _columnRemove.HeaderText = StringResources.Global_Delete;
            _columnRemove.ToolTipText = StringResources.Global_Delete;
            _columnName.HeaderText = StringResources.DomainBookmarkSettingsEditor_CategoryGrid_Column_Name;
            _columnName.ToolTipText = StringResources.DomainBookmarkSettingsEditor_CategoryGrid_Column_Name;

            // With automatic columns off, only the designer columns are shown, each bound to a
            // table column through its DataPropertyName.
            _dataGridView.AutoGenerateColumns = false;
            _columnId.DataPropertyName = "Id";
            _columnName.DataPropertyName = "Name";
            _columnName.MaxInputLength = 64;
            _columnEtag.DataPropertyName = "Etag";

            // The table's column names are taken from the grid columns' DataPropertyName values,
            // which keeps the binding and the row indexers in step.
            _categories = new DataTable();
            _categories.Columns.Add(_columnId.DataPropertyName, typeof(string));
            _categories.Columns.Add(_columnName.DataPropertyName, typeof(string));
            _categories.Columns.Add(_columnEtag.DataPropertyName, typeof(string));
            _dataGridView.DataSource = _categories.DefaultView;

            MinimumSize = new Size(SETTING_PANEL_DEFAULT_WIDTH, 0);

            updateAddCategoryButtonState();
        }

        /// <summary>
        /// Attached only after UpdateEditor has filled the table, so loading does not raise a
        /// change notification for each cell.
        /// </summary>
        private void categories_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            OnPropertyChanged(nameof(Categories));
        }

        /// <summary>
        /// Each call replaces the whole editor state: deleted list, bounds, values and category
        /// rows.
        /// </summary>
        public void UpdateEditor(IDomainBookmarkSettings settings)
        {
            _deletedCategories.Clear();
            // Bounds must be set before the values, because an out-of-range Value throws. For
            // example, MaxAllowedDurationHours 24 with MaxDurationHours 48 would throw at
            // MaxDurationHours.
            _maxDurationHoursNumeric.Minimum = 1;
            _maxDurationHoursNumeric.Maximum = settings.MaxAllowedDurationHours;
            _retentionPeriodNumeric.Minimum = 1;
            _retentionPeriodNumeric.Maximum = settings.MaxAllowedRetentionPeriod;
            MaxDurationHours = settings.MaxDurationHours;
            // Without the license, the protection and retention controls keep their previous
            // values.
            if (ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable)
            {
                MandatoryProtection = settings.MandatoryProtection;
                RetentionPeriod = settings.RetentionPeriod;
                RetentionPeriodType = settings.RetentionPeriodType;
            }

            // Detaching first also keeps repeated calls from attaching the handler twice.
            _categories.ColumnChanged -= categories_ColumnChanged;
            _categories.Clear();
            _dataGridView.SuspendLayout();
            // Categories flagged Remove are still loaded as rows. Ordering puts false before true,
            // then sorts by name.
            settings.Categories.OrderBy(c => c.Remove).ThenBy(c => c.Name)
                .ForEach(addCategoryRow);
            // Every loaded row becomes Unchanged and gains an Original version, including rows
            // that have no Etag.
            _categories.AcceptChanges();
            _columnId.Visible = false;
            _columnEtag.Visible = false;
            _dataGridView.ResumeLayout();
            _categories.ColumnChanged += categories_ColumnChanged;

            updateAddCategoryButtonState();
            // Called explicitly because the setters above raise no change events when values are
            // unchanged, so the enabled states might otherwise go stale.
            retentionPeriodUpdate();
        }

        private void updateHoursSuffix()
        {
            _maxDurationHoursNumericLabel.Text = MaxDurationHours.GetHourSuffix();
        }

        private void updateRetentionPeriodDaysSuffix()
        {
            _retentionPeriodDaysLabel.Text = RetentionPeriod.GetDaySuffix();
        }

        private void updateAddCategoryButtonState()
        {
            _addCategoryButton.Enabled = !_categoryTextBox.EditText.Trim().IsNullOrEmpty();
        }

        /// <summary>
        /// Returns false after showing an error when the name is empty or exactly equals
        /// (case-sensitive) another row's trimmed name. rowIndex excludes the row being edited from
        /// the check. The cancel flag limits the messages to the first duplicate found.
        /// </summary>
        private bool isCategoryValidate(string category, int rowIndex = -1)
        {
            if (category.IsNullOrEmpty())
            {
                ExtendedMessageBox.ShowError(this, StringResources.DomainBookmarkSettingsEditor_Category_Validation_NotEmpty);
                return false;
            }

            var cancel = false;
            _dataGridView.Rows.ForEach(row =>
            {
                if (!(row is DataGridViewRow dataRow) || dataRow.Index == rowIndex || cancel) return;
                var name = dataRow.Cells[_columnName.Index].Value?.ToString().Trim();
                if (category == name)
                {
                    var messageBuilder = new StringBuilder();
                    messageBuilder.AppendLine($"{StringResources.DomainBookmarkSettingsEditor_Category_Validation_Exists}:");
                    messageBuilder.AppendLine(category);
                    ExtendedMessageBox.ShowError(this, messageBuilder.ToString());
                    cancel = true;
                }
            });
            return !cancel;
        }

        private void addNewCategory()
        {
            var name = _categoryTextBox.EditText.Trim();
            if (isCategoryValidate(name))
            {
                // Re-adding a name deleted in this session reuses its Id and Etag and takes it out
                // of the deleted list, so Categories does not report it both as kept and as
                // removed.
                var category = tryRestoreDeletedCategory(name);
                category ??= new BookmarkCategory
                {
                    Id = Guid.NewGuid().ToString(),
                    Name = name,
                };
                addCategoryRow(category);
                var searchId = category.Id;
                // The new row is located by its Id, then selected and scrolled into view.
                var newRowIndex = _dataGridView.Rows.OfType<DataGridViewRow>()
                    .FirstOrDefault(x => x.Cells[_columnId.Index].Value.ToString() == searchId);
                _dataGridView.ClearSelection();
                if (newRowIndex != null) //select just added category
                {
                    newRowIndex.Selected = true;
                    _dataGridView.FirstDisplayedScrollingRowIndex = newRowIndex.Index;
                }

                _categoryTextBox.Reset();
            }
        }

        /// <summary>
        /// Rows that carry an Etag are accepted, so their Original version holds the server name
        /// and Etag. Rows without an Etag stay Added and have no Original version.
        /// </summary>
        private void addCategoryRow(BookmarkCategory category)
        {
            var row = _categories.NewRow();
            row[_columnId.DataPropertyName] = category.Id;
            row[_columnName.DataPropertyName] = category.Name;
            row[_columnEtag.DataPropertyName] = category.Etag;
            _categories.Rows.Add(row);
            if (!string.IsNullOrEmpty(category.Etag)) row.AcceptChanges();
        }

        private BookmarkCategory tryRestoreDeletedCategory(string categoryName)
        {
            // Matches the first entry with the exact name, and resets Remove on that same object
            // before returning it.
            var existDeletedCategory = _deletedCategories.FirstOrDefault(d => d.Name == categoryName);
            if (existDeletedCategory == null) return null;
            _deletedCategories.Remove(existDeletedCategory);
            existDeletedCategory.Remove = false;
            return existDeletedCategory;
        }

        #region Events

        private void maxDurationHoursNumeric_ValueChanged(object sender, EventArgs e)
        {
            updateHoursSuffix();
            OnPropertyChanged(nameof(MaxDurationHours));
        }

        private void retentionPeriodNumeric_ValueChanged(object sender, EventArgs e)
        {
            updateRetentionPeriodDaysSuffix();
            OnPropertyChanged(nameof(RetentionPeriod));
        }

        /// <summary>
        /// Toggling protection enables or disables the whole retention panel.
        /// </summary>
        private void mandatoryProtectionLabelCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            retentionPeriodUpdate();
            OnPropertyChanged(nameof(MandatoryProtection));
        }

        /// <summary>
        /// Unhooks the partner's handler while setting it to the opposite state, so the two
        /// handlers do not call each other back. The handler is rehooked afterwards.
        /// </summary>
        private void retentionPeriodRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _retentionPeriodIndefinitelyRadioButton.CheckedChanged -= retentionPeriodIndefinitelyRadioButton_CheckedChanged;
            _retentionPeriodIndefinitelyRadioButton.Checked = !_retentionPeriodRadioButton.Checked;
            retentionPeriodUpdate();
            _retentionPeriodIndefinitelyRadioButton.CheckedChanged += retentionPeriodIndefinitelyRadioButton_CheckedChanged;
            OnPropertyChanged(nameof(RetentionPeriodType));
        }

        private void retentionPeriodIndefinitelyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _retentionPeriodRadioButton.CheckedChanged -= retentionPeriodRadioButton_CheckedChanged;
            _retentionPeriodRadioButton.Checked = !_retentionPeriodIndefinitelyRadioButton.Checked;
            retentionPeriodUpdate();
            _retentionPeriodRadioButton.CheckedChanged += retentionPeriodRadioButton_CheckedChanged;
            OnPropertyChanged(nameof(RetentionPeriodType));
        }

        /// <summary>
        /// The panel follows the check box. Inside it, the number and the days label are enabled
        /// only in DaysScale mode, and these inner flags are kept even while the panel is disabled.
        /// </summary>
        private void retentionPeriodUpdate()
        {
            _retentionPeriodPanel.Enabled = _mandatoryProtectionLabelCheckBox.Checked;
            _retentionPeriodNumeric.Enabled = RetentionPeriodType != ERetentionPeriodDisplayMode.Indefinitely;
            _retentionPeriodDaysLabel.Enabled = RetentionPeriodType != ERetentionPeriodDisplayMode.Indefinitely;
        }

        private void categoryTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            addNewCategory();
        }

        private void addCategoryButton_Click(object sender, EventArgs e)
        {
            addNewCategory();
        }

        private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the Name column is validated. A null or blank value becomes "", which
            // isCategoryValidate rejects as empty.
            if (e.ColumnIndex != _columnName.Index) return;

            var name = (e.FormattedValue == null || e.FormattedValue.ToString().IsNullOrEmpty())
                ? ""
                : e.FormattedValue.ToString().Trim();

            if (!isCategoryValidate(name, e.RowIndex))
            {
                // Cancel keeps the user in the cell, and CancelEdit restores the cell's previous
                // value.
                e.Cancel = true;
                _dataGridView.CancelEdit();
            }
        }

        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A RowIndex of -1 is the header row.
            if (e.ColumnIndex != _columnRemove.Index || e.RowIndex < 0) return;
            // Commits any pending edit before the row is read and removed.
            _dataGridView.EndEdit();
            if (!(_dataGridView.Rows[e.RowIndex].DataBoundItem is DataRowView dataRowView)) return;
            var dataRow = dataRowView.Row;

            var id = dataRow[_columnId.DataPropertyName].ToString();
            string etag = null, name = null;
            // The Original values are preferred because CellEndEdit blanks the current Etag after
            // a rename. For example, server row "A"/e1 renamed to "B" is recorded as deleted with
            // name "A" and Etag e1.
            if (dataRow.HasVersion(DataRowVersion.Original))
            {
                etag = dataRow[_columnEtag.DataPropertyName, DataRowVersion.Original]?.ToString();
                name = dataRow[_columnName.DataPropertyName, DataRowVersion.Original]?.ToString();
            }
            // Falls back to the current values when there is no Original version or the original
            // Etag is empty.
            if (string.IsNullOrEmpty(etag))
            {
                var etagStr = dataRow[_columnEtag.DataPropertyName]?.ToString();
                if (!string.IsNullOrEmpty(etagStr))
                {
                    etag = etagStr;
                    name = dataRow[_columnName.DataPropertyName]?.ToString();
                }
            }

            // A row with no Etag at all has never been saved, so it is simply dropped.
            if (!string.IsNullOrEmpty(etag)) //category is saved on server
            {
                _deletedCategories.Add(new BookmarkCategory
                {
                    Id = id,
                    Name = name,
                    Remove = true,
                    Etag = etag,
                });
            }

            // Rows.Remove takes the row out of the table entirely, so the Categories getter no
            // longer returns it.
            _categories.Rows.Remove(dataRow);
            OnPropertyChanged(nameof(Categories));
            updateAddCategoryButtonState();
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            var dataGridViewRow = _dataGridView.Rows[e.RowIndex];

            if (e.ColumnIndex == _columnName.Index)
            {
                // Trims the stored name. If the name matches a category deleted in this session,
                // the row takes over that category's Id and Etag and is accepted, which keeps the
                // server record instead of a remove plus a new add.
                if (dataGridViewRow.Cells[e.ColumnIndex].Value is string str)
                {
                    var name = str.Trim();
                    dataGridViewRow.Cells[e.ColumnIndex].Value = name;
                    if (dataGridViewRow.DataBoundItem is DataRowView dataRowView)
                    {
                        var deletedCategory = tryRestoreDeletedCategory(name);
                        if (deletedCategory != null)
                        {
                            var dataRow = dataRowView.Row;
                            dataRow[_columnId.DataPropertyName] = deletedCategory.Id;
                            dataRow[_columnEtag.DataPropertyName] = deletedCategory.Etag;
                            dataRow.AcceptChanges();
                        }
                    }
                }
            }

            // For rows with an Original version, the Etag is kept only while the name equals the
            // original. For example, "A"/e1 renamed to "B" gets Etag "", and renaming it back to
            // "A" restores e1.
            if (dataGridViewRow.DataBoundItem is DataRowView viewRow)
            {
                var dataRow = viewRow.Row;
                if (dataRow.HasVersion(DataRowVersion.Original))
                {
                    var name = dataGridViewRow.Cells[_columnName.Index].Value?.ToString() ?? "";
                    var nameInRow = dataRow[_columnName.DataPropertyName, DataRowVersion.Original]?.ToString() ?? "";
                    if (name == nameInRow)
                    {
                        var etag = dataRow[_columnEtag.DataPropertyName, DataRowVersion.Original];
                        dataGridViewRow.Cells[_columnEtag.Index].Value = etag; //revert etag on cancel edit
                    }
                    else
                    {
                        dataGridViewRow.Cells[_columnEtag.Index].Value = ""; //reset etag
                    }
                }
            }
        }

        private void categoryTextBox_TextChanged(object sender, EventArgs e)
        {
            updateAddCategoryButtonState();
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases the components container, which owns the Label3D and HeaderLabel3D controls
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Rows 0 to 2 of _substrateLayoutPanel hold max duration, mandatory
        /// protection and retention, and OnVisibleChanged depends on that order. The grid columns
        /// are Id, Name, Etag and Remove, with Id and Etag hidden. The Maximum of 60 here is a
        /// designer default that UpdateEditor replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._substrateLayoutPanel = new NonFlickerTableLayoutPanel();
            this._retentionPeriodPanel = new NonFlickerTableLayoutPanel();
            this._retentionPeriodRadioButton = new RadioButton();
            this._retentionPeriodIndefinitelyRadioButton = new RadioButton();
            this._retentionPeriodDaysLabel = new Label3D(this.components);
            this._retentionPeriodNumeric = new NumericUpDown();
            this._retentionPeriodLabel = new Label();
            this._maxDurationHoursPanel = new NonFlickerTableLayoutPanel();
            this._maxDurationHoursNumericLabel = new Label3D(this.components);
            this._maxDurationHoursNumeric = new NumericUpDown();
            this._mandatoryProtectionLabelCheckBox = new CustomCheckBox();
            this._mandatoryProtectionLabel = new Label();
            this._maxDurationHoursLabel = new Label3D(this.components);
            this._generalParametersLabel = new HeaderLabel3D(this.components);
            this._bookmarkPanel = new Panel();
            this._categoriesHeaderLabel = new HeaderLabel3D(this.components);
            this._categoriesLayoutPanel = new NonFlickerTableLayoutPanel();
            this._categoryTextBox = new TextBoxWithHintText();
            this._addCategoryButton = new ThemeableButton();
            this._dataGridView = new DataGridView();
            this._columnRemove = new ButtonStyleImageColumn();
            this._columnId = new DataGridViewTextBoxColumn();
            this._columnName = new DataGridViewTextBoxColumn();
            this._columnEtag = new DataGridViewTextBoxColumn();
            this._substrateLayoutPanel.SuspendLayout();
            this._retentionPeriodPanel.SuspendLayout();
            ((ISupportInitialize)this._retentionPeriodNumeric).BeginInit();
            this._maxDurationHoursPanel.SuspendLayout();
            ((ISupportInitialize)this._maxDurationHoursNumeric).BeginInit();
            this._categoriesLayoutPanel.SuspendLayout();
            ((ISupportInitialize)this._dataGridView).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // _substrateLayoutPanel
            // 
            this._substrateLayoutPanel.AutoSize = true;
            this._substrateLayoutPanel.BackColor = Color.Transparent;
            this._substrateLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this._substrateLayoutPanel.ColumnCount = 2;
            this._substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 53F));
            this._substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 47F));
            this._substrateLayoutPanel.Controls.Add(this._retentionPeriodPanel, 1, 2);
            this._substrateLayoutPanel.Controls.Add(this._retentionPeriodLabel, 0, 2);
            this._substrateLayoutPanel.Controls.Add(this._maxDurationHoursPanel, 1, 0);
            this._substrateLayoutPanel.Controls.Add(this._mandatoryProtectionLabelCheckBox, 1, 1);
            this._substrateLayoutPanel.Controls.Add(this._mandatoryProtectionLabel, 0, 1);
            this._substrateLayoutPanel.Controls.Add(this._maxDurationHoursLabel, 0, 0);
            this._substrateLayoutPanel.Dock = DockStyle.Top;
            this._substrateLayoutPanel.Location = new Point(0, 26);
            this._substrateLayoutPanel.Name = "_substrateLayoutPanel";
            this._substrateLayoutPanel.RowCount = 3;
            this._substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this._substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this._substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this._substrateLayoutPanel.Size = new Size(548, 82);
            this._substrateLayoutPanel.TabIndex = 15;
            // 
            // _retentionPeriodPanel
            // 
            this._retentionPeriodPanel.ColumnCount = 4;
            this._retentionPeriodPanel.ColumnStyles.Add(new ColumnStyle());
            this._retentionPeriodPanel.ColumnStyles.Add(new ColumnStyle());
            this._retentionPeriodPanel.ColumnStyles.Add(new ColumnStyle());
            this._retentionPeriodPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._retentionPeriodPanel.Controls.Add(this._retentionPeriodRadioButton, 1, 0);
            this._retentionPeriodPanel.Controls.Add(this._retentionPeriodIndefinitelyRadioButton, 0, 0);
            this._retentionPeriodPanel.Controls.Add(this._retentionPeriodDaysLabel, 3, 0);
            this._retentionPeriodPanel.Controls.Add(this._retentionPeriodNumeric, 2, 0);
            this._retentionPeriodPanel.Dock = DockStyle.Fill;
            this._retentionPeriodPanel.Location = new Point(263, 55);
            this._retentionPeriodPanel.Margin = new Padding(0);
            this._retentionPeriodPanel.Name = "_retentionPeriodPanel";
            this._retentionPeriodPanel.RowCount = 1;
            this._retentionPeriodPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._retentionPeriodPanel.Size = new Size(284, 26);
            this._retentionPeriodPanel.TabIndex = 25;
            // 
            // _retentionPeriodRadioButton
            // 
            this._retentionPeriodRadioButton.AutoSize = true;
            this._retentionPeriodRadioButton.Dock = DockStyle.Fill;
            this._retentionPeriodRadioButton.Location = new Point(90, 3);
            this._retentionPeriodRadioButton.Margin = new Padding(0, 3, 0, 3);
            this._retentionPeriodRadioButton.Name = "_retentionPeriodRadioButton";
            this._retentionPeriodRadioButton.Size = new Size(52, 20);
            this._retentionPeriodRadioButton.TabIndex = 25;
            this._retentionPeriodRadioButton.TabStop = true;
            this._retentionPeriodRadioButton.Text = "<For>";
            this._retentionPeriodRadioButton.UseVisualStyleBackColor = true;
            this._retentionPeriodRadioButton.CheckedChanged += new EventHandler(this.retentionPeriodRadioButton_CheckedChanged);
            // 
            // _retentionPeriodIndefinitelyRadioButton
            // 
            this._retentionPeriodIndefinitelyRadioButton.AutoSize = true;
            this._retentionPeriodIndefinitelyRadioButton.Dock = DockStyle.Fill;
            this._retentionPeriodIndefinitelyRadioButton.Location = new Point(3, 3);
            this._retentionPeriodIndefinitelyRadioButton.Margin = new Padding(3, 3, 0, 3);
            this._retentionPeriodIndefinitelyRadioButton.Name = "_retentionPeriodIndefinitelyRadioButton";
            this._retentionPeriodIndefinitelyRadioButton.Size = new Size(87, 20);
            this._retentionPeriodIndefinitelyRadioButton.TabIndex = 24;
            this._retentionPeriodIndefinitelyRadioButton.TabStop = true;
            this._retentionPeriodIndefinitelyRadioButton.Text = "<Indefinitely>";
            this._retentionPeriodIndefinitelyRadioButton.UseVisualStyleBackColor = true;
            this._retentionPeriodIndefinitelyRadioButton.CheckedChanged += new EventHandler(this.retentionPeriodIndefinitelyRadioButton_CheckedChanged);
            // 
            // _retentionPeriodDaysLabel
            // 
            this._retentionPeriodDaysLabel.ColorFrom = SystemColors.Window;
            this._retentionPeriodDaysLabel.ColorTo = SystemColors.ControlDark;
            this._retentionPeriodDaysLabel.Dock = DockStyle.Fill;
            this._retentionPeriodDaysLabel.Gradient = LinearGradientMode.BackwardDiagonal;
            this._retentionPeriodDaysLabel.Location = new Point(41, 0);
            this._retentionPeriodDaysLabel.Margin = new Padding(0);
            this._retentionPeriodDaysLabel.MirrorText = false;
            this._retentionPeriodDaysLabel.Name = "_retentionPeriodDaysLabel";
            this._retentionPeriodDaysLabel.SingleLineText = false;
            this._retentionPeriodDaysLabel.Size = new Size(243, 26);
            this._retentionPeriodDaysLabel.TabIndex = 22;
            this._retentionPeriodDaysLabel.Text = "<(days)>";
            this._retentionPeriodDaysLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._retentionPeriodDaysLabel.VerticalText = false;
            // 
            // _retentionPeriodNumeric
            // 
            this._retentionPeriodNumeric.AutoSize = true;
            this._retentionPeriodNumeric.Dock = DockStyle.Fill;
            this._retentionPeriodNumeric.Location = new Point(142, 4);
            this._retentionPeriodNumeric.MinimumSize = new Size(30, 0);
            this._retentionPeriodNumeric.Name = "_retentionPeriodNumeric";
            this._retentionPeriodNumeric.Size = new Size(41, 20);
            this._retentionPeriodNumeric.TabIndex = 0;
            this._retentionPeriodNumeric.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this._retentionPeriodNumeric.ValueChanged += new EventHandler(this.retentionPeriodNumeric_ValueChanged);
            // 
            // _retentionPeriodLabel
            // 
            this._retentionPeriodLabel.Dock = DockStyle.Fill;
            this._retentionPeriodLabel.Location = new Point(1, 55);
            this._retentionPeriodLabel.Margin = new Padding(0);
            this._retentionPeriodLabel.Name = "_retentionPeriodLabel";
            this._retentionPeriodLabel.Padding = new Padding(0, 0, 3, 0);
            this._retentionPeriodLabel.Size = new Size(261, 26);
            this._retentionPeriodLabel.TabIndex = 24;
            this._retentionPeriodLabel.Text = "<Retention period from protected archive>";
            this._retentionPeriodLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _maxDurationHoursPanel
            // 
            this._maxDurationHoursPanel.ColumnCount = 2;
            this._maxDurationHoursPanel.ColumnStyles.Add(new ColumnStyle());
            this._maxDurationHoursPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._maxDurationHoursPanel.Controls.Add(this._maxDurationHoursNumericLabel, 1, 0);
            this._maxDurationHoursPanel.Controls.Add(this._maxDurationHoursNumeric, 0, 0);
            this._maxDurationHoursPanel.Dock = DockStyle.Fill;
            this._maxDurationHoursPanel.Location = new Point(263, 1);
            this._maxDurationHoursPanel.Margin = new Padding(0);
            this._maxDurationHoursPanel.Name = "_maxDurationHoursPanel";
            this._maxDurationHoursPanel.RowCount = 1;
            this._maxDurationHoursPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._maxDurationHoursPanel.Size = new Size(284, 26);
            this._maxDurationHoursPanel.TabIndex = 23;
            // 
            // _maxDurationHoursNumericLabel
            // 
            this._maxDurationHoursNumericLabel.ColorFrom = SystemColors.Window;
            this._maxDurationHoursNumericLabel.ColorTo = SystemColors.ControlDark;
            this._maxDurationHoursNumericLabel.Dock = DockStyle.Fill;
            this._maxDurationHoursNumericLabel.Gradient = LinearGradientMode.BackwardDiagonal;
            this._maxDurationHoursNumericLabel.Location = new Point(41, 0);
            this._maxDurationHoursNumericLabel.Margin = new Padding(0);
            this._maxDurationHoursNumericLabel.MirrorText = false;
            this._maxDurationHoursNumericLabel.Name = "_maxDurationHoursNumericLabel";
            this._maxDurationHoursNumericLabel.SingleLineText = false;
            this._maxDurationHoursNumericLabel.Size = new Size(243, 26);
            this._maxDurationHoursNumericLabel.TabIndex = 22;
            this._maxDurationHoursNumericLabel.Text = "<(hours)>";
            this._maxDurationHoursNumericLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._maxDurationHoursNumericLabel.VerticalText = false;
            // 
            // _maxDurationHoursNumeric
            // 
            this._maxDurationHoursNumeric.AutoSize = true;
            this._maxDurationHoursNumeric.Dock = DockStyle.Fill;
            this._maxDurationHoursNumeric.Location = new Point(3, 3);
            this._maxDurationHoursNumeric.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this._maxDurationHoursNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this._maxDurationHoursNumeric.Name = "_maxDurationHoursNumeric";
            this._maxDurationHoursNumeric.Size = new Size(35, 20);
            this._maxDurationHoursNumeric.TabIndex = 0;
            this._maxDurationHoursNumeric.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this._maxDurationHoursNumeric.ValueChanged += new EventHandler(this.maxDurationHoursNumeric_ValueChanged);
            // 
            // _mandatoryProtectionLabelCheckBox
            // 
            this._mandatoryProtectionLabelCheckBox.CheckedImage = null;
            this._mandatoryProtectionLabelCheckBox.Dock = DockStyle.Fill;
            this._mandatoryProtectionLabelCheckBox.HoverImage = null;
            this._mandatoryProtectionLabelCheckBox.IndeterminateImage = null;
            this._mandatoryProtectionLabelCheckBox.Location = new Point(266, 31);
            this._mandatoryProtectionLabelCheckBox.ManualColoring = false;
            this._mandatoryProtectionLabelCheckBox.Name = "_mandatoryProtectionLabelCheckBox";
            this._mandatoryProtectionLabelCheckBox.NormalImage = null;
            this._mandatoryProtectionLabelCheckBox.PressedImage = null;
            this._mandatoryProtectionLabelCheckBox.Size = new Size(278, 20);
            this._mandatoryProtectionLabelCheckBox.TabIndex = 16;
            this._mandatoryProtectionLabelCheckBox.UseVisualStyleBackColor = true;
            this._mandatoryProtectionLabelCheckBox.CheckedChanged += new EventHandler(this.mandatoryProtectionLabelCheckBox_CheckedChanged);
            // 
            // _mandatoryProtectionLabel
            // 
            this._mandatoryProtectionLabel.Dock = DockStyle.Fill;
            this._mandatoryProtectionLabel.Location = new Point(1, 28);
            this._mandatoryProtectionLabel.Margin = new Padding(0);
            this._mandatoryProtectionLabel.Name = "_mandatoryProtectionLabel";
            this._mandatoryProtectionLabel.Padding = new Padding(0, 0, 3, 0);
            this._mandatoryProtectionLabel.Size = new Size(261, 26);
            this._mandatoryProtectionLabel.TabIndex = 15;
            this._mandatoryProtectionLabel.Text = "<Mandatory archive protection from deletion>";
            this._mandatoryProtectionLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _maxDurationHoursLabel
            // 
            this._maxDurationHoursLabel.ColorFrom = SystemColors.Window;
            this._maxDurationHoursLabel.ColorTo = SystemColors.ControlDark;
            this._maxDurationHoursLabel.Dock = DockStyle.Fill;
            this._maxDurationHoursLabel.Gradient = LinearGradientMode.BackwardDiagonal;
            this._maxDurationHoursLabel.Location = new Point(1, 1);
            this._maxDurationHoursLabel.Margin = new Padding(0, 0, 2, 0);
            this._maxDurationHoursLabel.MirrorText = false;
            this._maxDurationHoursLabel.Name = "_maxDurationHoursLabel";
            this._maxDurationHoursLabel.Padding = new Padding(0, 0, 2, 0);
            this._maxDurationHoursLabel.SingleLineText = false;
            this._maxDurationHoursLabel.Size = new Size(259, 26);
            this._maxDurationHoursLabel.TabIndex = 2;
            this._maxDurationHoursLabel.Text = "<Limit on bookmark length>";
            this._maxDurationHoursLabel.TextAlign = ContentAlignment.MiddleRight;
            this._maxDurationHoursLabel.VerticalText = false;
            // 
            // _generalParametersLabel
            // 
            this._generalParametersLabel.ColorFrom = SystemColors.Control;
            this._generalParametersLabel.ColorTo = SystemColors.ControlDark;
            this._generalParametersLabel.Dock = DockStyle.Top;
            this._generalParametersLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            this._generalParametersLabel.Location = new Point(0, 0);
            this._generalParametersLabel.ManualColoring = false;
            this._generalParametersLabel.MirrorText = false;
            this._generalParametersLabel.Name = "_generalParametersLabel";
            this._generalParametersLabel.ShowGradient = true;
            this._generalParametersLabel.SingleLineText = false;
            this._generalParametersLabel.Size = new Size(548, 26);
            this._generalParametersLabel.TabIndex = 15;
            this._generalParametersLabel.Text = " <General parameters for bookmarks> ";
            this._generalParametersLabel.TextAlign = ContentAlignment.MiddleCenter;
            this._generalParametersLabel.VerticalText = false;
            // 
            // _bookmarkPanel
            // 
            this._bookmarkPanel.Location = new Point(0, 0);
            this._bookmarkPanel.Name = "_bookmarkPanel";
            this._bookmarkPanel.Size = new Size(200, 100);
            this._bookmarkPanel.TabIndex = 0;
            // 
            // _categoriesHeaderLabel
            // 
            this._categoriesHeaderLabel.ColorFrom = SystemColors.Control;
            this._categoriesHeaderLabel.ColorTo = SystemColors.ControlDark;
            this._categoriesHeaderLabel.Dock = DockStyle.Top;
            this._categoriesHeaderLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            this._categoriesHeaderLabel.Location = new Point(0, 108);
            this._categoriesHeaderLabel.ManualColoring = false;
            this._categoriesHeaderLabel.MirrorText = false;
            this._categoriesHeaderLabel.Name = "_categoriesHeaderLabel";
            this._categoriesHeaderLabel.ShowGradient = true;
            this._categoriesHeaderLabel.SingleLineText = false;
            this._categoriesHeaderLabel.Size = new Size(548, 26);
            this._categoriesHeaderLabel.TabIndex = 16;
            this._categoriesHeaderLabel.Text = "<Bookmark categories>";
            this._categoriesHeaderLabel.TextAlign = ContentAlignment.MiddleCenter;
            this._categoriesHeaderLabel.VerticalText = false;
            // 
            // _categoriesLayoutPanel
            // 
            this._categoriesLayoutPanel.ColumnCount = 3;
            this._categoriesLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._categoriesLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._categoriesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._categoriesLayoutPanel.Controls.Add(this._categoryTextBox, 0, 0);
            this._categoriesLayoutPanel.Controls.Add(this._addCategoryButton, 1, 0);
            this._categoriesLayoutPanel.Controls.Add(this._dataGridView, 0, 1);
            this._categoriesLayoutPanel.Dock = DockStyle.Fill;
            this._categoriesLayoutPanel.Location = new Point(0, 134);
            this._categoriesLayoutPanel.Margin = new Padding(0);
            this._categoriesLayoutPanel.Name = "_categoriesLayoutPanel";
            this._categoriesLayoutPanel.RowCount = 2;
            this._categoriesLayoutPanel.RowStyles.Add(new RowStyle());
            this._categoriesLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._categoriesLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._categoriesLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._categoriesLayoutPanel.Size = new Size(548, 295);
            this._categoriesLayoutPanel.TabIndex = 17;
            // 
            // _categoryTextBox
            // 
            this._categoryTextBox.Dock = DockStyle.Top;
            this._categoryTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic);
            this._categoryTextBox.HintText = "<Enter a name for the new category>";
            this._categoryTextBox.Location = new Point(3, 4);
            this._categoryTextBox.Margin = new Padding(3, 4, 3, 3);
            this._categoryTextBox.Name = "_categoryTextBox";
            this._categoryTextBox.Size = new Size(266, 20);
            this._categoryTextBox.TabIndex = 0;
            this._categoryTextBox.Text = "<Enter a name for the new category>";
            this._categoryTextBox.TextChanged += new EventHandler(this.categoryTextBox_TextChanged);
            this._categoryTextBox.KeyDown += new KeyEventHandler(this.categoryTextBox_KeyDown);
            // 
            // _addCategoryButton
            // 
            this._addCategoryButton.Dock = DockStyle.Fill;
            this._addCategoryButton.Icon = null;
            this._addCategoryButton.Location = new Point(275, 3);
            this._addCategoryButton.Name = "_addCategoryButton";
            this._addCategoryButton.Size = new Size(75, 21);
            this._addCategoryButton.TabIndex = 1;
            this._addCategoryButton.Text = "<Add>";
            this._addCategoryButton.UseVisualStyleBackColor = true;
            this._addCategoryButton.Click += new EventHandler(this.addCategoryButton_Click);
            // 
            // _dataGridView
            // 
            this._dataGridView.AllowUserToAddRows = false;
            this._dataGridView.AllowUserToDeleteRows = false;
            this._dataGridView.AllowUserToOrderColumns = true;
            this._dataGridView.AllowUserToResizeRows = false;
            this._dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new DataGridViewColumn[] { this._columnId, this._columnName, this._columnEtag, this._columnRemove });
            this._categoriesLayoutPanel.SetColumnSpan(this._dataGridView, 3);
            this._dataGridView.Dock = DockStyle.Fill;
            this._dataGridView.Location = new Point(3, 30);
            this._dataGridView.MultiSelect = false;
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersWidth = 24;
            this._dataGridView.Size = new Size(542, 262);
            this._dataGridView.TabIndex = 2;
            this._dataGridView.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this._dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
            this._dataGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseClick);
            // 
            // _columnRemove
            // 
            this._columnRemove.MinimumWidth = 24;
            this._columnRemove.Name = "_columnRemove";
            this._columnRemove.Resizable = DataGridViewTriState.False;
            this._columnRemove.Width = 90;
            // 
            // _columnId
            // 
            this._columnId.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._columnId.HeaderText = "<Id>";
            this._columnId.MinimumWidth = 6;
            this._columnId.Name = "_columnId";
            this._columnId.Visible = false;
            // 
            // _columnName
            // 
            this._columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._columnName.HeaderText = "<Category>";
            this._columnName.MinimumWidth = 6;
            this._columnName.Name = "_columnName";
            // 
            // _columnEtag
            // 
            this._columnEtag.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._columnEtag.HeaderText = "<Etag>";
            this._columnEtag.MinimumWidth = 6;
            this._columnEtag.Name = "_columnEtag";
            this._columnEtag.Visible = false;
            // 
            // DomainBookmarkSettingsEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this._categoriesLayoutPanel);
            this.Controls.Add(this._categoriesHeaderLabel);
            this.Controls.Add(this._substrateLayoutPanel);
            this.Controls.Add(this._generalParametersLabel);
            this.MinimumSize = new Size(SETTING_PANEL_DEFAULT_WIDTH, 2);
            this.Name = "DomainBookmarkSettingsEditor";
            this.Size = new Size(548, 429);
            this._substrateLayoutPanel.ResumeLayout(false);
            this._retentionPeriodPanel.ResumeLayout(false);
            this._retentionPeriodPanel.PerformLayout();
            ((ISupportInitialize)this._retentionPeriodNumeric).EndInit();
            this._maxDurationHoursPanel.ResumeLayout(false);
            this._maxDurationHoursPanel.PerformLayout();
            ((ISupportInitialize)this._maxDurationHoursNumeric).EndInit();
            this._categoriesLayoutPanel.ResumeLayout(false);
            this._categoriesLayoutPanel.PerformLayout();
            ((ISupportInitialize)this._dataGridView).EndInit();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
