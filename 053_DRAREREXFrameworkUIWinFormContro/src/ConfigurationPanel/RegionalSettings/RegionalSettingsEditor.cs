/*
 * Lets the user pick the application culture and calendar type on a settings panel and reports the
 * choice as an IRegionalSettings. The constructor builds the controls, resolves the configuration
 * storage, and calls InitializeSettings, which fills both combo boxes from stored values.
 * Selection changes then set Status to Changed and raise ModifiedChanged. A calendar change also
 * refreshes the sample date shown under the calendar combo box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using CalendarType = DRAREREX.Framework.Utility.CalendarType;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.RegionalSettings
{
    /// <summary>
    /// Представляет панель редактирования настроек локализации
    /// </summary>
    public class RegionalSettingsEditor : BaseGeneralSettingsEditor, IRegionalSettingsView
    {
        #region Fields

        /// <summary>
        /// Source of the stored culture name and calendar type; InitializeSettings reads both from
        /// it.
        /// </summary>
        private readonly IConfigurationStorage _configStorage;

		#endregion		

        #region Controls

        /// <summary>
        /// Owns the labels created with it in InitializeComponent; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private WarningLabel3D _cangeLanguageInfoLabel;
        private ComboBox _calendarComboBox;
        private HeaderLabel3D _languageChangedLabel;
        private Label3D _cultureLabel;
        private ComboBox _languageComboBox;
        private Label3D _shortFormatLabel;
        private Label3D _calendarTypeLabel;
        private Label3D _shortFormatCaptionLabel;
        private HeaderLabel3D _calendarChangedLabel;
        private NonFlickerTableLayoutPanel _cangeLanguageInfoTableLayoutPanel;
        private NonFlickerTableLayoutPanel _cultureLayoutPanel;
        private NonFlickerTableLayoutPanel _calendarLayoutPanel;

		#endregion   

        #region .ctors

        /// <summary>
        /// Initialize new instance of RegionalSettingsEditor.
        /// </summary>
        public RegionalSettingsEditor()
        {
            // Must run first, because InitializeSettings and the text assignments below use the
            // controls it creates.
            InitializeComponent();

            // Resolved before InitializeSettings, which reads from it.
            _configStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            
            InitializeSettings();

            _cangeLanguageInfoLabel.Text = StringResources.UIOptionsEditor_AttentionLanguageLabel;
            _languageChangedLabel.Text = StringResources.UIOptionsEditor_LocalizationGroupBox;
            _calendarChangedLabel.Text = StringResources.LocalizableCalendarType_Caption;
            _shortFormatCaptionLabel.Text = StringResources.LocalizableCalendarType_ShortFormat;
            _cultureLabel.Text = StringResources.UIOptionsEditor_cultureLabel;
            _calendarTypeLabel.Text = StringResources.UIOptionsEditor_calendarTypeLabel;

            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        #endregion

        #region IRegionalSettingsView Member

        /// <summary>
        /// Gets a current settings by user.
        /// </summary>
        public IRegionalSettings RegionalSettings
        {
            get
            {
                // Builds a new object on every read from the current selections, so both combo
                // boxes must have a selected item. CultureName is the culture name held in the
                // pair's First, not the display text.
                return new RegionalSettings
                {
                    CultureName = _languageComboBox.SelectedItem.As<Pair<string, string>>().First,
                    Calendar = ((CalendarTypeWrapper)_calendarComboBox.SelectedItem).CurrentType
                };
            }
        }

        public bool IsModified
        {
            // Any status other than Unchanged counts as modified.
            get { return Status != EditingStatus.Unchanged; }
        }

        public EditingStatus Status { get; private set; }

        public event EventHandler ModifiedChanged;

        /// <summary>
        /// Can be called again to reload the stored values. The handlers are detached while the
        /// combo boxes are refilled and reselected, so these programmatic changes do not set Status
        /// to Changed.
        /// </summary>
        public void InitializeSettings()
        {
            _languageComboBox.SelectedIndexChanged -= languageComboBox_SelectedIndexChanged;
            _calendarComboBox.SelectedIndexChanged -= calendarComboBox_SelectedIndexChanged;
            
            // получаем текущую культуру
            var currentCulture = LocalizationManager.GetApplicationCulture(_configStorage.CultureName)
                .ArgumentNotNull("culture");

            // On Unix the English name is used, elsewhere the native name. The same selector both
            // sorts the list and supplies the display text.
            Func<CultureInfo, string> displayFieldSelector = PortabilityUtils.IsRunUnderUnix
                                                                 ? new Func<CultureInfo, string>(localization => localization.EnglishName)
                                                                 : localization => localization.NativeName;

            var cultureInfos = LocalizationManager.GetAvailableLocalizations()
                .OrderBy(displayFieldSelector)
                // выставляем в 1-ый символ в верхний регистр
                .Select(localization =>
                {
                    // Sorting happened before this step, so the fixed en-US caption keeps the
                    // position of the sorted name it replaces.
                    var displayValue = OemSpecialVendors.IsProductIntellectX && localization.Name == LocalizationManager.EnglishUSCulture.Name
                            ? "English (International)"
                            : displayFieldSelector(localization);
                    if (!string.IsNullOrEmpty(displayValue))
                    {
                        // Only the first character is raised; for example "français" becomes
                        // "Français".
                        displayValue = char.ToUpper(displayValue[0]).ToString() + displayValue.Substring(1);
                    }

                    return new Pair<string, string>(localization.Name, displayValue);
                }).ToList();

            // Each item is a pair: First is the culture name (the value), Second is the display
            // text.
            _languageComboBox.DataSource = cultureInfos;
            _languageComboBox.ValueMember = "First";
            _languageComboBox.DisplayMember = "Second";
            // Matched against First, so the combo box selects the entry whose name equals the
            // current culture's name.
            _languageComboBox.SelectedValue = currentCulture.Name;
            
            var storedCalendarType = new CalendarTypeWrapper(_configStorage.CalendarType).CurrentType;
            // Persian is added at the end of the list only when it is already stored, so that
            // stored value can still be shown and selected.
            _calendarComboBox.DataSource = storedCalendarType == CalendarType.Persian
                ? getCalendarTypes().Concat(new[] { new CalendarTypeWrapper(storedCalendarType) }).ToList()
                : getCalendarTypes();
            _calendarComboBox.DisplayMember = "DisplayName";
            _calendarComboBox.ValueMember = "CurrentType";
            // Matched against CurrentType, which lines up with ValueMember.
            _calendarComboBox.SelectedValue = storedCalendarType;
            
            // устанавливаем тестовые даты и время
            setDateTimeSamples();

            // Reset only after all programmatic selection is done.
            Status = EditingStatus.Unchanged;

            _languageComboBox.SelectedIndexChanged += languageComboBox_SelectedIndexChanged;
            _calendarComboBox.SelectedIndexChanged += calendarComboBox_SelectedIndexChanged;
        }

        protected override void SetBindings()
        {        
        }

        protected override void ClearBindings()
        {            
        }

        /// <summary>
        /// Persian is left out of the choices; InitializeSettings adds it only when it is the
        /// stored type.
        /// </summary>
        private static IEnumerable<CalendarTypeWrapper> getCalendarTypes()
        {
            return Enum.GetValues(typeof (CalendarType))
                .Cast<CalendarType>()
                .Where(type => type != CalendarType.Persian)
                .Select(type => new CalendarTypeWrapper(type))
                .ToList();
        }

        private void languageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            onModifiedStatusChanged();
        }

        private void calendarComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sample is refreshed before listeners are told about the change.
            setDateTimeSamples();
            onModifiedStatusChanged();
        }
        
        private void setDateTimeSamples()
        {
            // A copy of the thread culture is adjusted, so changing the calendar does not alter
            // the thread's own culture. The sample reflects the thread culture, not the language
            // selected in the combo box.
            var cultureInfo = Thread.CurrentThread.CurrentCulture.Clone() as CultureInfo;
            if (((CalendarTypeWrapper)_calendarComboBox.SelectedItem).CurrentType == CalendarType.Persian)
                PersianCultureHelper.FixCultureForSupportPersianCalendar(cultureInfo);
            else
                PersianCultureHelper.FixCultureForSupportGregorianCalendar(cultureInfo);

            var currentDateTime = DateTime.Today;
            // Shows today's date in the adjusted culture's short date pattern.
            _shortFormatLabel.Text = currentDateTime.ToString(cultureInfo.DateTimeFormat.ShortDatePattern, cultureInfo.DateTimeFormat);
        }

        private void onModifiedStatusChanged() 
        { 
            // Any selection change sets Changed, even a change back to the original value. Only
            // InitializeSettings sets Unchanged again.
            Status = EditingStatus.Changed; 
            // Passes ModifiedChanged to CallHelper.Call with this editor as the sender.
            CallHelper.Call(ModifiedChanged, this);
        }
 
		#endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // Disposes the container only when called from Dispose(); the finalizer path skips it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Initialize controls
        
        /// <summary>
        /// Builds the panel layout. Each top-level part is docked Top, and the part added last is
        /// docked first, so the parts stack from _languageChangedLabel down to the restart-warning
        /// panel, in the reverse of the order they are added.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _cangeLanguageInfoLabel = new WarningLabel3D(components);
            _calendarComboBox = new System.Windows.Forms.ComboBox();
            _cangeLanguageInfoTableLayoutPanel = new NonFlickerTableLayoutPanel();
            _languageChangedLabel = new HeaderLabel3D(components);
            _cultureLabel = new Label3D(components);
            _languageComboBox = new System.Windows.Forms.ComboBox();
            _cultureLayoutPanel = new NonFlickerTableLayoutPanel();
            _calendarLayoutPanel = new NonFlickerTableLayoutPanel();
            _shortFormatLabel = new Label3D(components);
            _calendarTypeLabel = new Label3D(components);
            _shortFormatCaptionLabel = new Label3D(components);
            _calendarChangedLabel = new HeaderLabel3D(components);
            _cangeLanguageInfoTableLayoutPanel.SuspendLayout();
            _cultureLayoutPanel.SuspendLayout();
            _calendarLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _cangeLanguageInfoLabel
            // 
            this._cangeLanguageInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cangeLanguageInfoLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._cangeLanguageInfoLabel.Padding = new System.Windows.Forms.Padding(0);
            this._cangeLanguageInfoLabel.Margin = new System.Windows.Forms.Padding(3);
            this._cangeLanguageInfoLabel.Name = "_cangeLanguageInfoLabel";
            this._cangeLanguageInfoLabel.Text = "<Localization will be applied after the application is restarted>";
            this._cangeLanguageInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _calendarComboBox
            // 
            this._calendarComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this._calendarComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._calendarComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._calendarComboBox.FormattingEnabled = true;
            this._calendarComboBox.Location = new System.Drawing.Point(197, 1);
            this._calendarComboBox.Margin = new System.Windows.Forms.Padding(0);
            this._calendarComboBox.Name = "_calendarComboBox";
            this._calendarComboBox.Height = 21;
            this._calendarComboBox.TabIndex = 1;
            // 
            // _cangeLanguageInfoTableLayoutPanel
            // 
            this._cangeLanguageInfoTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._cangeLanguageInfoTableLayoutPanel.ColumnCount = 1;
            this._cangeLanguageInfoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._cangeLanguageInfoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._cangeLanguageInfoTableLayoutPanel.Controls.Add(this._cangeLanguageInfoLabel, 0, 0);
            this._cangeLanguageInfoTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._cangeLanguageInfoTableLayoutPanel.Location = new System.Drawing.Point(0, 140);
            this._cangeLanguageInfoTableLayoutPanel.Name = "_cangeLanguageInfoTableLayoutPanel";
            this._cangeLanguageInfoTableLayoutPanel.RowCount = 1;
            this._cangeLanguageInfoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._cangeLanguageInfoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this._cangeLanguageInfoTableLayoutPanel.Height = 40;
            this._cangeLanguageInfoTableLayoutPanel.TabIndex = 3;
            // 
            // _languageChangedLabel
            // 
            this._languageChangedLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._languageChangedLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._languageChangedLabel.Location = new System.Drawing.Point(0, 0);
            this._languageChangedLabel.Margin = new System.Windows.Forms.Padding(0);
            this._languageChangedLabel.Name = "_languageChangedLabel";
            this._languageChangedLabel.ShowGradient = true;
            this._languageChangedLabel.Height = 22;
            this._languageChangedLabel.TabIndex = 17;
            this._languageChangedLabel.Text = "[localization]";
            this._languageChangedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _cultureLabel
            // 
            this._cultureLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._cultureLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._cultureLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cultureLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._cultureLabel.Location = new System.Drawing.Point(1, 1);
            this._cultureLabel.Margin = new System.Windows.Forms.Padding(0);
            this._cultureLabel.Name = "_cultureLabel";
            this._cultureLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._cultureLabel.Height = 22;
            this._cultureLabel.TabIndex = 2;
            this._cultureLabel.Text = "[culture]";
            this._cultureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _languageComboBox
            // 
            this._languageComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._languageComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._languageComboBox.FormattingEnabled = true;
            this._languageComboBox.Location = new System.Drawing.Point(197, 1);
            this._languageComboBox.Margin = new System.Windows.Forms.Padding(0);
            this._languageComboBox.Name = "_languageComboBox";
            this._languageComboBox.Height = 21;
            this._languageComboBox.TabIndex = 0;
            // 
            // _cultureLayoutPanel
            // 
            this._cultureLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._cultureLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._cultureLayoutPanel.ColumnCount = 2;
            this._cultureLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 195F));
            this._cultureLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._cultureLayoutPanel.Controls.Add(this._languageComboBox, 1, 0);
            this._cultureLayoutPanel.Controls.Add(this._cultureLabel, 0, 0);
            this._cultureLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._cultureLayoutPanel.Location = new System.Drawing.Point(0, 22);
            this._cultureLayoutPanel.Name = "_cultureLayoutPanel";
            this._cultureLayoutPanel.RowCount = 1;
            this._cultureLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._cultureLayoutPanel.Height = 22;
            this._cultureLayoutPanel.TabIndex = 18;
            // 
            // _calendarLayoutPanel
            // 
            this._calendarLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._calendarLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._calendarLayoutPanel.ColumnCount = 2;
            this._calendarLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 195F));
            this._calendarLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._calendarLayoutPanel.Controls.Add(this._shortFormatLabel, 1, 1);
            this._calendarLayoutPanel.Controls.Add(this._calendarTypeLabel, 0, 0);
            this._calendarLayoutPanel.Controls.Add(this._shortFormatCaptionLabel, 0, 1);
            this._calendarLayoutPanel.Controls.Add(this._calendarComboBox, 1, 0);
            this._calendarLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._calendarLayoutPanel.Location = new System.Drawing.Point(0, 66);
            this._calendarLayoutPanel.Name = "_calendarLayoutPanel";
            this._calendarLayoutPanel.RowCount = 2;
            this._calendarLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._calendarLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._calendarLayoutPanel.Height = 52;
            this._calendarLayoutPanel.TabIndex = 20;
            // 
            // _shortFormatLabel
            // 
            this._shortFormatLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._shortFormatLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._shortFormatLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._shortFormatLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._shortFormatLabel.Location = new System.Drawing.Point(197, 24);
            this._shortFormatLabel.Margin = new System.Windows.Forms.Padding(0);
            this._shortFormatLabel.Name = "_shortFormatLabel";
            this._shortFormatLabel.Height = 22;
            this._shortFormatLabel.TabIndex = 21;
            this._shortFormatLabel.Text = "[short date format]";
            this._shortFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _calendarTypeLabel
            // 
            this._calendarTypeLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._calendarTypeLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._calendarTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._calendarTypeLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._calendarTypeLabel.Location = new System.Drawing.Point(1, 1);
            this._calendarTypeLabel.Margin = new System.Windows.Forms.Padding(0);
            this._calendarTypeLabel.Name = "_calendarTypeLabel";
            this._calendarTypeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._calendarTypeLabel.Height = 22;
            this._calendarTypeLabel.TabIndex = 2;
            this._calendarTypeLabel.Text = "[calendar type]";
            this._calendarTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _shortFormatCaptionLabel
            // 
            this._shortFormatCaptionLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._shortFormatCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._shortFormatCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._shortFormatCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._shortFormatCaptionLabel.Location = new System.Drawing.Point(1, 24);
            this._shortFormatCaptionLabel.Margin = new System.Windows.Forms.Padding(0);
            this._shortFormatCaptionLabel.Name = "_shortFormatCaptionLabel";
            this._shortFormatCaptionLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._shortFormatCaptionLabel.Height = 22;
            this._shortFormatCaptionLabel.TabIndex = 4;
            this._shortFormatCaptionLabel.Text = "[short date format sample]";
            this._shortFormatCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _calendarChangedLabel
            // 
            this._calendarChangedLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._calendarChangedLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._calendarChangedLabel.Location = new System.Drawing.Point(0, 44);
            this._calendarChangedLabel.Margin = new System.Windows.Forms.Padding(0);
            this._calendarChangedLabel.Name = "_calendarChangedLabel";
            this._calendarChangedLabel.ShowGradient = true;
            this._calendarChangedLabel.Height = 22;
            this._calendarChangedLabel.TabIndex = 19;
            this._calendarChangedLabel.Text = "[calendar]";
            this._calendarChangedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RegionalSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._cangeLanguageInfoTableLayoutPanel);
            this.Controls.Add(this._calendarLayoutPanel);
            this.Controls.Add(this._calendarChangedLabel);
            this.Controls.Add(this._cultureLayoutPanel);
            this.Controls.Add(this._languageChangedLabel);
            this.Name = "RegionalSettingsEditor";
            this.Height = 158;
            this._cangeLanguageInfoTableLayoutPanel.ResumeLayout(false);
            this._cultureLayoutPanel.ResumeLayout(false);
            this._calendarLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
