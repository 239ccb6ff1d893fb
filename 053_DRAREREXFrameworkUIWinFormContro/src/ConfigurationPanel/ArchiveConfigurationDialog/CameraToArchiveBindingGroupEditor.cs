/*
 * Lets one panel change settings on every camera-to-archive binding in DataSource.CameraBindings
 * at once. The tri-state checkbox shows and sets IsBound for the whole list, and the stream,
 * record mode, depth, buffering and fps editors write their values to each bound binding.
 * subscribeToEvents wires reactive streams and control events into _eventsCleanup. SetBindings and
 * OnDataSourceUpdated call it, and ClearBindings and OnDataSourceUpdating tear it down through
 * unsubscribeFromEvents. The constructor only creates the controls; OnSkinApplied then lays them
 * out through initialize and applies fonts, colours and the info icon.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using ObservableExtensions = System.ObservableExtensions;
using ObservableExtensions2 = DRAREREX.Framework.Utility.ObservableExtensions;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Групповой редактор связок видеокамер с архивными томами.
    /// </summary>
    [InvariantAppeareranceControl]
    public class CameraToArchiveBindingGroupEditor : BaseObjectEditor<IArchiveTypeDescriptor>
    {
        /// <summary>
        /// Флажок, управляющий связыванием камер с архивным томом.
        /// </summary>
        private readonly CustomCheckBox _bindToArchiveCheckBox;
        /// <summary>
        /// Разделительная линия слева от панели с настройками.
        /// </summary>
        private readonly Control _separatorLine;
        /// <summary>
        /// Панель с настройками.
        /// </summary>
        private readonly TableLayoutPanel _recordSettingsPanel;

        /// <summary>
        /// Тег ела заголовка, управляющего параметрами записи потока видеокамеру в архив.
        /// </summary>
        private readonly LegendLabel _recordPeriodTitleLabel;
        /// <summary>
        /// Тег ела заголовка, управляющего параметрами записи в архив.
        /// </summary>
        private readonly LegendLabel _bufferingTimeTitleLabel;
        /// <summary>
        /// Тег ела заголовка, указывающего глубину архива.
        /// </summary>
        private readonly LegendLabel _depthTitleLabel;
        /// <summary>
        /// Тег ела заголовка, указывающего пользовательскую скорость записи в архив.
        /// </summary>
        private readonly LegendLabel _customFpsTitleLabel;
        /// <summary>
        /// Тег ела заголовка, управляющего параметрами записи отображения потока видеокамеры.
        /// </summary>
        private readonly LegendLabel _streamTitleLabel;
        /// <summary>
        /// Тег ела заголовка, указывающего на то, использовать ли связанные куски записей архива.
        /// </summary>
        private readonly LegendLabel _bindDetectorStoryboardsLabel;

        /// <summary>
        /// Порядок записи в архив.
        /// </summary>
        private readonly ComboBox _recordPeriodCombo;
        /// <summary>
        /// Порядок записи в архив, указывающего пользовательскую скорость записи в архив.
        /// </summary>
        private readonly ComboBox _customFpsCombo;
        /// <summary>
        /// Поток видеокамеры.
        /// </summary>
        private readonly ComboBox _streamCombo;
        /// <summary>
        /// Выпадающий список, определяющий, использовать ли связанные куски архива.
        /// </summary>
        private readonly ComboBox _bindDetectorStoryboardsCombo;

        /// <summary>
        /// Поле ввода информации о времени буферизации записи.
        /// </summary>
        private readonly NumericUpDown _bufferingTimeTextBox;
        /// <summary>
        /// Поле ввода информации о предлагаемой глубине архива в днях.
        /// </summary>
        private readonly NumericUpDown _depthTextBox;

        /// <summary>
        /// Информационная иконка, показывающая подсказку по настройке архива.
        /// </summary>
        private readonly PictureBox _bindDetectorStoryboardsInfoIcon;

        /// <summary>
        /// Толтип для отображения подсказки на информационной иконке.
        /// </summary>
        private readonly ToolTip _bindDetectorStoryboardsToolTip = new ToolTip();
        /// <summary>
        /// Панель, содержащая информационную иконку.
        /// </summary>
        private readonly FlowLayoutPanel _bindDetectorStoryboardsPanel;

        /// <summary>
        /// Главная панель панели записи камер в архив.
        /// </summary>
        private readonly TableLayoutPanel _mainPanel;

        /// <summary>
        /// Группа подписок на события.
        /// </summary>
        private CompositeDisposable _eventsCleanup = new CompositeDisposable();

        /// <summary>
        /// Конструктор панели.
        /// </summary>
        public CameraToArchiveBindingGroupEditor()
        {
            // Only the checkbox gets its appearance at construction. All other controls get their
            // properties, layout and handlers later in initialize, which runs from OnSkinApplied.
            _bindToArchiveCheckBox = new CustomCheckBox();
            ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(_bindToArchiveCheckBox);
            _separatorLine = new Control();
            _recordSettingsPanel = new NonFlickerTableLayoutPanel();
            _recordPeriodTitleLabel = new LegendLabel();
            _bufferingTimeTitleLabel = new LegendLabel();
            _depthTitleLabel = new LegendLabel();
            _customFpsTitleLabel = new LegendLabel();
            _streamTitleLabel = new LegendLabel();
            _bindDetectorStoryboardsLabel = new LegendLabel();
            _bindDetectorStoryboardsInfoIcon = new PictureBox();
            _bindDetectorStoryboardsPanel = new FlowLayoutPanel();
            _recordPeriodCombo = new ComboBox();
            _bindDetectorStoryboardsCombo = new ComboBox();
            _customFpsCombo = new ComboBox();
            _streamCombo = new ComboBox();
            _bufferingTimeTextBox = new NumericUpDown();
            _depthTextBox = new NumericUpDown();
            // Nothing is added to Controls yet, so until OnSkinApplied runs the editor has no
            // visible children.
            _mainPanel = new NonFlickerTableLayoutPanel();

        }

        /// <summary>
        /// On the disposing path, Unbind runs first and then the tooltip is disposed. The tooltip
        /// was created with no container and is not a child control, so nothing else in this class
        /// disposes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unbind();
                _bindDetectorStoryboardsToolTip.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Используемая жирная шрифт.
        /// </summary>
        public Font BoldLabelFont { get; set; }

        /// <summary>
        /// Используемая шрифт заголовка.
        /// </summary>
        public Font TitleLabelFont { get; set; }

        /// <summary>
        /// Resource name of the info icon, resolved in OnSkinApplied. It must name an existing
        /// image before the skin is applied, because the size of the loaded resource is read there.
        /// </summary>
        public string BindDetectorStoryboardsInfoImage { get; set; }

        /// <summary>
        /// Suspends layout of the settings panel, the main panel and this control, so property
        /// changes made during initialisation do not each trigger a relayout. It must be paired
        /// with EndInit.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            
            _recordSettingsPanel.SuspendLayout();

            _mainPanel.SuspendLayout();
            SuspendLayout();
        }

        public override void EndInit()
        {
            // Layout is resumed in the same order it was suspended, inner panels before this
            // control, and only then is the base EndInit called.
            _recordSettingsPanel.ResumeLayout();

            _mainPanel.ResumeLayout();
            ResumeLayout();

            base.EndInit();
        }

        /// <summary>
        /// Производит установку привязок атрибутов к элементам управления.
        /// </summary>
        protected override void SetBindings()
        {
            // Detaches everything from the previous data source before the base class binds the
            // new one. Without this, the old reactive subscriptions and handlers would go on
            // writing into the old binding list.
            unsubscribeFromEvents();

            base.SetBindings();

            // The fps list is taken from DataSource as a clone typed as pairs of display text and
            // double. This matches the (double) cast of SelectedValue in applyCustomFpsValue and
            // bindToArchiveCheckBox_CheckedChanged.
            _customFpsCombo.DataSource = DataSource.FpsValues.Clone<IList<Pair<string, double>>>();
            _bindDetectorStoryboardsCombo.DataSource = DataSource.DetectorStoryboardsValues;

                // Subscribing only after both data sources are assigned means the
                // SelectedIndexChanged that fires while the fps combo fills does not push a value
                // onto the bindings.
                subscribeToEvents();
        }


        /// <summary>
        /// Инициализирует элементы управления данными, такими как элементы управления.
        /// </summary>
        private void initialize()
        {
            // 
            // _bindToArchiveCheckBox
            // 
            _bindToArchiveCheckBox.Dock = DockStyle.Top;
            // With zero margin and top docking, the checkbox fills row 0, which is 20 pixels high.
            _bindToArchiveCheckBox.Margin = new Padding(0,0,0,0);
            _bindToArchiveCheckBox.Name = "_bindToArchiveCheckBox";
            _bindToArchiveCheckBox.AutoEllipsis = true;
            _bindToArchiveCheckBox.TextAlign = ContentAlignment.TopLeft;
            _bindToArchiveCheckBox.CheckAlign = ContentAlignment.TopLeft;
            _bindToArchiveCheckBox.Text = StringResources.Global_SelectAll;

            // 
            // _separatorline
            // 
            _separatorLine.BackColor = WinFormControlAppearanceSetter.Style.BorderColor;
            _separatorLine.Dock = DockStyle.Left;
            _separatorLine.Margin = new Padding(0, 5, 0, 5);
            _separatorLine.Name = "_separatorline";
            _separatorLine.Size = new Size(1, 1);

            // 
            // _recordSettingsPanel
            //
            _recordSettingsPanel.ColumnCount = 11;
            // The 11 columns alternate editor columns and 3-pixel spacers. Columns 0, 2, 8 and 10
            // (stream, record mode, fps, storyboards) split the free width in four equal percent
            // shares. Columns 4 and 6 (depth, buffering) are auto-sized to their content.
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,3));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,3));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,3));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,3));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,3));
            _recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            // Row 0 holds the select-all checkbox, row 1 holds the titles, and row 2 holds the
            // editor under each title, in the same column.
            _recordSettingsPanel.Controls.Add(_bindToArchiveCheckBox, 0, 0);
            _recordSettingsPanel.Controls.Add(_streamTitleLabel, 0, 1);
            _recordSettingsPanel.Controls.Add(_streamCombo, 0, 2);
            _recordSettingsPanel.Controls.Add(_recordPeriodTitleLabel, 2, 1);
            _recordSettingsPanel.Controls.Add(_recordPeriodCombo, 2, 2);
            _recordSettingsPanel.Controls.Add(_depthTitleLabel, 4, 1);
            _recordSettingsPanel.Controls.Add(_depthTextBox, 4, 2);
            _recordSettingsPanel.Controls.Add(_bufferingTimeTitleLabel, 6, 1);
            _recordSettingsPanel.Controls.Add(_bufferingTimeTextBox, 6, 2);
            _recordSettingsPanel.Controls.Add(_customFpsTitleLabel, 8, 1);
            _recordSettingsPanel.Controls.Add(_customFpsCombo, 8, 2);
            _recordSettingsPanel.Controls.Add(_bindDetectorStoryboardsPanel, 10, 1);
            _recordSettingsPanel.Controls.Add(_bindDetectorStoryboardsCombo, 10, 2);
            // The checkbox spans all 11 columns, so its text can use the full width of the panel.
            _recordSettingsPanel.SetColumnSpan(_bindToArchiveCheckBox,11);
            _recordSettingsPanel.Dock = DockStyle.Top;
            _recordSettingsPanel.Margin = new Padding(6,3,6,6);
            _recordSettingsPanel.Name = "_recordSettingsPanel";
            _recordSettingsPanel.RowCount = 3;
            // Fixed row heights are 20 for the checkbox, 15 for the titles and 22 for the editors.
            _recordSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            _recordSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15));
            _recordSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            _recordSettingsPanel.Padding = new Padding(0);

            // Width 0 is replaced by the docked width. The height of 58 covers the three fixed
            // rows, 20 + 15 + 22 = 57, plus one pixel.
            _recordSettingsPanel.Size = new Size(0, 58);
           
            _recordPeriodTitleLabel.AutoSize = true;
            _recordPeriodTitleLabel.Name = "_recordPeriodTitleLabel";
            _recordPeriodTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_RecordPeriod;
            _recordPeriodTitleLabel.Margin = new Padding(0,0,0,0);
            _recordPeriodTitleLabel.Dock = DockStyle.Top;
            // 
            // _bufferingTimeTitleLabel
            // 
            _bufferingTimeTitleLabel.AutoSize = true;
            _bufferingTimeTitleLabel.Name = "_bufferingTimeTitleLabel";
            _bufferingTimeTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimeProperty;
            _bufferingTimeTitleLabel.Margin = new Padding(0,0,0,0);
            // 
            // _depthTitleLabel
            // 
            _depthTitleLabel.AutoSize = true;
            _depthTitleLabel.Name = "_depthTitleLabel";
            _depthTitleLabel.Text = StringResources.ArchiveEditor_DepthLimitLabel;
            _depthTitleLabel.Margin = new Padding(0, 0, 0, 0);
            // 
            // _customFpsTitleLabel
            // 
            _customFpsTitleLabel.AutoSize = true;
           
            _customFpsTitleLabel.Name = "_customFpsTitleLabel";
            _customFpsTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty;
            _customFpsTitleLabel.Margin = new Padding(0,0,0,0);
            _customFpsTitleLabel.Dock = DockStyle.Fill;
            // 
            // _streamTitleLabel
            // 
            _streamTitleLabel.AutoSize = true;
            

            _streamTitleLabel.Name = "_streamTitleLabel";
            _streamTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreamProperty;
            _streamTitleLabel.Margin = new Padding(0, 0, 0, 0);
            // 
            // _recordPeriodCombo
            // 
            _recordPeriodCombo.Name = "_recordPeriodCombo";
            _recordPeriodCombo.Dock = DockStyle.Top;
            _recordPeriodCombo.Margin = new Padding(0);
            // Every combo's items are Pair values. First is the text shown to the user and Second
            // becomes SelectedValue, which the handlers cast or assign to the bindings.
            _recordPeriodCombo.DisplayMember = "First";
            _recordPeriodCombo.ValueMember = "Second";
            // DropDownList allows only a choice from the list, so SelectedValue is always one of
            // the Second values of the current data source or null.
            _recordPeriodCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _recordPeriodCombo.DropDownWidth = 250;
            // The wheel handler keeps scrolling over a closed combo from changing its selection.
            _recordPeriodCombo.MouseWheel += combo_MouseWheel;
            // 
            // _bindDetectorStoryboardsLabel
            // 
            _bindDetectorStoryboardsLabel.AutoSize = true;
            _bindDetectorStoryboardsLabel.Name = "_bindDetectorStoryboardsLabel";
            _bindDetectorStoryboardsLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BindDetectorStoryboards;
            _bindDetectorStoryboardsLabel.Margin = new Padding(0, 0, 0, 0);

            // Without wrapping, the title label and the info icon stay on one line in the single
            // title row.
            _bindDetectorStoryboardsPanel.WrapContents = false;
            _bindDetectorStoryboardsPanel.Margin = new Padding(0, 0, 0, 0);
            _bindDetectorStoryboardsPanel.Dock = DockStyle.Left;
            _bindDetectorStoryboardsPanel.Controls.Add(_bindDetectorStoryboardsLabel);
            _bindDetectorStoryboardsPanel.Controls.Add(_bindDetectorStoryboardsInfoIcon);

            _bindDetectorStoryboardsInfoIcon.Name = "_bindDetectorStoryboardsInfoIcon";
            _bindDetectorStoryboardsInfoIcon.Margin = new Padding(0, 0, 0, 0);
            // CenterImage shows the icon at its own size. OnSkinApplied sets the box size to match
            // the icon.
            _bindDetectorStoryboardsInfoIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            _bindDetectorStoryboardsInfoIcon.Anchor = AnchorStyles.Left;


            // 
            // _bindDetectorStoryboardsCombo
            // 
            _bindDetectorStoryboardsCombo.Name = "_bindDetectorStoryboardsCombo";
            _bindDetectorStoryboardsCombo.Dock = DockStyle.Top;
            _bindDetectorStoryboardsCombo.Margin = new Padding(0);
            _bindDetectorStoryboardsCombo.DisplayMember = "First";
            _bindDetectorStoryboardsCombo.ValueMember = "Second";
            _bindDetectorStoryboardsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _bindDetectorStoryboardsCombo.DropDownWidth = 80;
            _bindDetectorStoryboardsCombo.MouseWheel += combo_MouseWheel;
            // 
            // _customFpsCombo
            // 
            _customFpsCombo.Name = "_customFpsCombo";
            _customFpsCombo.Dock = DockStyle.Top;
            _customFpsCombo.Margin = new Padding(0);
            _customFpsCombo.DisplayMember = "First";
            _customFpsCombo.ValueMember = "Second";
            _customFpsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _customFpsCombo.DropDownWidth = 200;
            // Keys other than control characters and native digits are rejected here as well,
            // although the list style already blocks typed text.
            _customFpsCombo.KeyPress += onlyNumbers_KeyPress;
            _customFpsCombo.MouseWheel += combo_MouseWheel;

            // 
            // _streamCombo
            // 
            _streamCombo.Name = "_streamCombo";
            _streamCombo.Dock = DockStyle.Top;
            _streamCombo.Margin = new Padding(0);
            _streamCombo.DisplayMember = "First";
            _streamCombo.ValueMember = "Second";
            _streamCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _streamCombo.DropDownWidth = 250;
            _streamCombo.MouseWheel += combo_MouseWheel;
            // 
            // _bufferingTimeTextBox
            // 
            _bufferingTimeTextBox.BeginInit();
            _bufferingTimeTextBox.AutoSize = true;
           
            _bufferingTimeTextBox.Margin = new Padding(0);
            _bufferingTimeTextBox.Name = "_bufferingTimeTextBox";
            _bufferingTimeTextBox.Dock = DockStyle.Fill;
            _bufferingTimeTextBox.KeyPress += onlyNumbers_KeyPress;
            _bufferingTimeTextBox.MouseWheel += combo_MouseWheel;
            // Zero decimal places and a 0 to 30 range keep the value whole, so the (int) casts in
            // applyBufferingValue lose nothing.
            _bufferingTimeTextBox.DecimalPlaces = 0;
            _bufferingTimeTextBox.Maximum = 30;
            _bufferingTimeTextBox.EndInit();
            // 
            // _depthTextBox
            // 
            _depthTextBox.BeginInit();
            _depthTextBox.AutoSize = true;
            _depthTextBox.Margin = new Padding(0);
            _depthTextBox.Name = "_depthTextBox";
            _depthTextBox.Dock = DockStyle.Fill;
            _depthTextBox.KeyPress += onlyNumbers_KeyPress;
            _depthTextBox.MouseWheel += combo_MouseWheel;
            _depthTextBox.DecimalPlaces = 0;
            // Depth is a whole number of days in the range 0 to 10000.
            _depthTextBox.Maximum = 10000;
            _depthTextBox.EndInit();
            // 
            // _mainPanel
            // 
            _mainPanel.AutoSize = true;
            // Column 0 is a 110-pixel empty indent, column 1 is the 1-pixel separator line, and
            // column 2 holds the settings panel and takes the rest of the width.
            _mainPanel.ColumnCount = 3;
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1));
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _mainPanel.Controls.Add(_separatorLine, 1, 0);
            _mainPanel.Controls.Add(_recordSettingsPanel, 2, 0);
            _mainPanel.Dock = DockStyle.Top;
            _mainPanel.Padding = new Padding(0);
            _mainPanel.Name = "_mainPanel";
            _mainPanel.RowCount = 2;
            _mainPanel.RowStyles.Add(new RowStyle());
            _mainPanel.RowStyles.Add(new RowStyle());
            _mainPanel.BackColor = OemUiTuning.AllRecordSettingsPanelBackColor;
            // 
            // BaseArchiveVolumeEditor
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            Controls.Add(_mainPanel);
            Name = "BaseArchiveVolumeEditor";
            Padding = new Padding(1, 1, 1, 1);
        }

        /// <summary>
        /// For a ComboBox, the wheel is marked handled unless its list is open, so the selection
        /// changes only when the user picks an item. The NumericUpDown editors also use this
        /// handler. For them combo is null, the condition is always true, and the wheel never
        /// changes their value.
        /// </summary>
        private void combo_MouseWheel(object sender, MouseEventArgs e)
        {
            var combo = sender as ComboBox;
            var wheelArgs = e as HandledMouseEventArgs;
            if (wheelArgs != null && combo?.DroppedDown != true)
            {
                wheelArgs.Handled = true;
            }
        }

        /// <summary>
        /// The base clears its bindings first, then the subscriptions and handlers from
        /// subscribeToEvents are removed.
        /// </summary>
        protected override void ClearBindings()
        {
            base.ClearBindings();

            unsubscribeFromEvents();
        }

        /// <summary>
        /// Layout is built here rather than in the constructor. TitleLabelFont, BoldLabelFont and
        /// BindDetectorStoryboardsInfoImage must therefore be set before the skin is applied,
        /// because this method reads all three.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            initialize();

            // All six title labels get the title font. The colour assignment on the next line
            // names five of them.
            _recordPeriodTitleLabel.Font = _bufferingTimeTitleLabel.Font = _depthTitleLabel.Font
                =_customFpsTitleLabel.Font = _streamTitleLabel.Font=_bindDetectorStoryboardsLabel.Font= TitleLabelFont;
            _recordPeriodTitleLabel.ForeColor = _bufferingTimeTitleLabel.ForeColor = _depthTitleLabel.ForeColor
                = _customFpsTitleLabel.ForeColor=_streamTitleLabel.ForeColor = OemUiTuning.CameraToArchiveBindingsTextColor;

            // The NumericUpDown font is set on its inner TextBox. First() throws if that child is
            // not present.
            _bindToArchiveCheckBox.Font = _recordPeriodCombo.Font = _bufferingTimeTextBox.Controls.OfType<System.Windows.Forms.TextBox>().First().Font
                = _depthTextBox.Controls.OfType<System.Windows.Forms.TextBox>().First().Font = _customFpsCombo.Font = _streamCombo.Font = _bindDetectorStoryboardsCombo.Font = BoldLabelFont;

            #region Иконка-информацию
            {
                // The loaded icon's own Size becomes the box size, so the name must resolve to an
                // image, not null.
                var icon = ResourceManager.GetResource(BindDetectorStoryboardsInfoImage);
                _bindDetectorStoryboardsInfoIcon.Image = icon;
                _bindDetectorStoryboardsInfoIcon.Size = icon.Size;
                // Literal backslash-n pairs in the resource text are turned into real line breaks
                // for the tooltip.
                _bindDetectorStoryboardsToolTip.SetToolTip(_bindDetectorStoryboardsInfoIcon, StringResources.ArchiveConfigurationDialog_InfoIcon_ToolTip.Replace("\\n", Environment.NewLine));

            }
            #endregion
        }

        /// <summary>
        /// Подписка на событие.
        /// </summary>
        private void subscribeToEvents()
        {
            // A fresh container is needed on every subscribe. A disposed CompositeDisposable
            // disposes anything added to it at once, so reusing the old one would drop the new
            // subscriptions.
            _eventsCleanup = new CompositeDisposable();
            // The throttled stream arrives off the UI thread, so it is moved to the main thread
            // first. The CheckedChanged handler is detached while CheckState is set from the
            // bindings, so this change is not written back to every binding. It is attached again
            // afterwards, and this lambda is the only place it is attached.
            _eventsCleanup.Add(createBindCheckBoxCheckedStateObservable().ObserveOnMain().Subscribe(
                checkedState =>
                {
                    _bindToArchiveCheckBox.CheckedChanged -= bindToArchiveCheckBox_CheckedChanged;
                    // Indeterminate counts as enabled, so the editors stay usable while only some
                    // cameras are bound.
                    var enableState = checkedState != CheckState.Unchecked;
                    updateEnableControls(enableState);
                    _bindToArchiveCheckBox.CheckState = checkedState;
                    _bindToArchiveCheckBox.CheckedChanged += bindToArchiveCheckBox_CheckedChanged;
                }
            ));

            // Rebuilds the stream list from the CameraStreams of a binding and keeps the current
            // choice where a pair with the same text still exists.
            _eventsCleanup.Add(createVideoStreamsObservable().ObserveOnMain().Subscribe(source =>
            {
                updateComboDataSource(_streamCombo, source);
            }));
            // The record mode list is refilled whenever RecordModeValues publishes, with the
            // selection kept by display text.
            _eventsCleanup.Add(DataSource.RecordModeValues.AsObservable().ObserveOnMain().Subscribe(
            source =>
            {
                updateComboDataSource(_recordPeriodCombo, source);
            }));
            // These plain event handlers are detached by the Disposable.Create action below, so
            // unsubscribeFromEvents removes them together with the reactive subscriptions.
            _bufferingTimeTextBox.ValueChanged += bufferingTimeTextBox_ValueChanged;
            _depthTextBox.ValueChanged += depthTextBox_ValueChanged;
            _recordPeriodCombo.SelectionChangeCommitted += recordPeriodCombo_SelectionChangeCommitted;
            _customFpsCombo.SelectedIndexChanged += customFpsCombo_SelectedIndexChanged;
            _streamCombo.SelectionChangeCommitted += streamCombo_SelectionChangeCommitted;
            // Removing a handler that is not attached has no effect in .NET. The action can
            // therefore run even when the checkbox handler was never attached.
            _eventsCleanup.Add(Disposable.Create(() =>
            {
                _bindToArchiveCheckBox.CheckedChanged -= bindToArchiveCheckBox_CheckedChanged;

                _bufferingTimeTextBox.ValueChanged -= bufferingTimeTextBox_ValueChanged;
                _depthTextBox.ValueChanged -= depthTextBox_ValueChanged;

                _recordPeriodCombo.SelectionChangeCommitted -= recordPeriodCombo_SelectionChangeCommitted;
                _bindDetectorStoryboardsCombo.SelectionChangeCommitted -= bindDetectorStoryboardsCombo_SelectionChangeCommitted;
                _customFpsCombo.SelectedIndexChanged -= customFpsCombo_SelectedIndexChanged;
                _streamCombo.SelectionChangeCommitted -= streamCombo_SelectionChangeCommitted;
            }));
        }

        /// <summary>
        /// Отмена подписки на событие.
        /// </summary>
        private void unsubscribeFromEvents()
        {
            // Ends the reactive subscriptions and runs the detach action. Disposing a
            // CompositeDisposable again does nothing, so a repeated call is harmless.
            _eventsCleanup.Dispose();
        }

        #region События.

        /// <summary>
        /// Обработчик события - длина буфера записи камеры в архив изменена.
        /// </summary>
        private void bufferingTimeTextBox_ValueChanged(object o, EventArgs e)
        {
            // Only bound bindings take the new buffering time. Unbound ones get the current value
            // when the checkbox binds them in the Checked branch.
            DataSource.CameraBindings.Items.Where(binding => binding.IsBound).ForEach(applyBufferingValue);
        }

        /// <summary>
        /// Обработчик события - длина записи архива изменена.
        /// </summary>
        private void depthTextBox_ValueChanged(object o, EventArgs e)
        {
            DataSource.CameraBindings.Items.Where(binding => binding.IsBound).ForEach(applyDepthValue);
        }

        /// <summary>
        /// Обработчик события - порядок записи архива потока видеокамеры изменен.
        /// </summary>
        private void recordPeriodCombo_SelectionChangeCommitted(object o, EventArgs e)
        {
            // SelectionChangeCommitted fires only on user choice, not when the data source or
            // SelectedValue is set in code. Refilling the list therefore does not rewrite
            // RecordMode.
            DataSource.CameraBindings.Items.Where(binding => binding.IsBound).ForEach(descriptor =>
            {
                descriptor.RecordMode = _recordPeriodCombo.SelectedValue;
            });
        }

        private void bindDetectorStoryboardsCombo_SelectionChangeCommitted(object o, EventArgs e)
        {
        }

        /// <summary>
        /// Обработчик события - пользователь значений fps записи в архив потока своими настройками.
        /// </summary>
        private void customFpsCombo_SelectedIndexChanged(object o, EventArgs e)
        {
            // SelectedIndexChanged also fires on changes made in code. This is why
            // subscribeToEvents attaches it only after SetBindings has filled the fps list.
            applyCustomFpsValue();
        }

        /// <summary>
        /// Применение значения пользовательской скорости записи в архив.
        /// </summary>
        private void applyCustomFpsValue()
        {
            // Unboxes the selected Pair.Second. This needs a selected item, because a null
            // SelectedValue would throw here.
            var newValue = (double)_customFpsCombo.SelectedValue;
            DataSource.CameraBindings.Items.Where(binding => binding.IsBound).ForEach(descriptor =>
            {
                // The same value object is written to every bound binding.
                descriptor.SpecificFps = newValue;
            });
        }

        /// <summary>
        /// Обработчик события - поток видеокамеры изменен.
        /// </summary>
        private void streamCombo_SelectionChangeCommitted(object o, EventArgs e)
        {
            DataSource.CameraBindings.Items.Where(binding => binding.IsBound).ForEach(applyStreamQualityValue);
        }

        /// <summary>
        /// Применение значения поля потока видеокамеры.
        /// </summary>
        /// <param name="descriptor">Описатель архива.</param>
        private void applyStreamQualityValue(ICameraToArchiveBindingTypeDescriptor descriptor)
        {

            // A binding is skipped when its camera offers no stream whose id equals the selected
            // one. Example: selected id 2 and a camera with stream ids {0, 1} keeps its
            // StreamingId. Equals compares the boxed ints by value.
            if (!descriptor.CameraStreams.Any(stream => Equals(stream.Second, _streamCombo.SelectedValue)))
            {
                return;
            }

            var newStreamingId = (int)_streamCombo.SelectedValue;
            // Assigns only when the id differs, so bindings already on that stream receive no
            // write.
            if (descriptor.StreamingId != newStreamingId)
            {
                descriptor.StreamingId = (int)_streamCombo.SelectedValue;
            }

        }

        /// <summary>
        /// Применение значения поля времени буферизации.
        /// </summary>
        /// <param name="descriptor">Описатель архива.</param>
        private void applyBufferingValue(ICameraToArchiveBindingTypeDescriptor descriptor)
        {
            // NumericUpDown.Value is a decimal with no fraction here, and it is cast to the int
            // BufferingTime. The write happens only on a real change.
            var newBufferingTime = (int)_bufferingTimeTextBox.Value;
            if (descriptor.BufferingTime != newBufferingTime)
            {
                descriptor.BufferingTime = (int)_bufferingTimeTextBox.Value;
            }
        }

        /// <summary>
        /// Применение значения поля длительности предлагаемого архива в днях.
        /// </summary>
        /// <param name="descriptor">Описатель архива.</param>
        private void applyDepthValue(ICameraToArchiveBindingTypeDescriptor descriptor)
        {
            // Same pattern as buffering: the whole-number depth in days is written only where
            // DayDepth differs.
            var newDayDepth = (int)_depthTextBox.Value;
            if (descriptor.DayDepth != newDayDepth)
            {
                descriptor.DayDepth = (int)_depthTextBox.Value;
            }
        }

        /// <summary>
        /// Применение значения поля привязки камер к архиву.
        /// </summary>
        /// <param name="descriptor">Описатель архива.</param>
        private void applyIsBound(ICameraToArchiveBindingTypeDescriptor descriptor)
        {
            // applyIsBound mirrors the checkbox's Checked onto one binding. Callers pass only
            // bindings whose IsBound differs, so each call flips it.
            var newIsBound = _bindToArchiveCheckBox.Checked;
            if (descriptor.IsBound != newIsBound)
            {
                descriptor.IsBound = _bindToArchiveCheckBox.Checked;
            }
        }

        /// <summary>
        /// Обработчик события - флажок использования архива камер.
        /// </summary>
        private void bindToArchiveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checked binds every unbound camera and copies the current editor values onto it, so
            // newly bound cameras match the group. Unchecked unbinds the bound ones. Indeterminate
            // changes nothing.
            switch (_bindToArchiveCheckBox.CheckState)
            {
                case CheckState.Checked:
                    foreach (var desc in DataSource.CameraBindings.Items.Where(binding => !binding.IsBound))
                    {
                        applyIsBound(desc);
                        // RecordMode and SpecificFps are copied directly, without the
                        // compare-before-write used by the other helpers.
                        desc.RecordMode = _recordPeriodCombo.SelectedValue;
                        applyBufferingValue(desc);
                        applyDepthValue(desc);
                        applyStreamQualityValue(desc);
                        desc.SpecificFps = (double)_customFpsCombo.SelectedValue;
                                              
                    }
                    break;
                    case CheckState.Unchecked:
                    foreach (var desc in DataSource.CameraBindings.Items.Where(binding => binding.IsBound))
                    {
                        applyIsBound(desc);
                    }
                    break;
                
                default:
                    break;
            }

            // The editors follow the checkbox at once. The IsBound stream reports the new state
            // again after its 300 ms quiet period.
            updateEnableControls(_bindToArchiveCheckBox.CheckState != CheckState.Unchecked);
        }

        #endregion Обработчики событий.
        /// <summary>
        /// Отображает границу элемента управления, определенного пользователем.
        /// </summary>
        /// <param name="e">
        /// Объект <see cref="T:System.Windows.Forms.PaintEventArgs"/>, который содержит данные события.
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The border is drawn after the base paint so it sits on top, in the shared border
            // colour.
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, WinFormControlAppearanceSetter.Style.BorderColor, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Создает нажабдаемый объект статуса флажка выбора для привязки видеокамер к архиву.
        /// </summary>
        /// <returns>
        /// Наблюдаемый объект статуса флажка выбора.
        /// </returns>
        private IObservable<CheckState> createBindCheckBoxCheckedStateObservable()
        {
            // MergeMany follows IsBound on every binding in the list, including ones added later.
            // Throttle waits for 300 ms without changes, so toggling many bindings gives one
            // recount. DistinctUntilChanged suppresses repeats of the same state.
            return DataSource.CameraBindings
                .Connect()
                .MergeMany(binding =>
                    binding.WhenValueChanged(b => b.IsBound)).Throttle(TimeSpan.FromMilliseconds(300))
                       .Select(_ =>
                       {
                           // The state is recounted over the whole list, not taken from the
                           // binding that changed. Example: 3 bindings with 1 bound gives
                           // allChecked false and anyChecked true, so Indeterminate; 0 bound gives
                           // Unchecked; 3 bound gives Checked.
                           var allChecked = DataSource.CameraBindings.Items.All(binding => binding.IsBound);
                           var anyChecked = allChecked || DataSource.CameraBindings.Items.Any(binding => binding.IsBound);
                           if (!allChecked)
                           {
                               return anyChecked ? CheckState.Indeterminate : CheckState.Unchecked;
                           }

                           return CheckState.Checked;
                       })
                       .DistinctUntilChanged();
        }

        /// <summary>
        /// Создает нажабдаемый объект источника потоков видеокамер.
        /// </summary>
        /// <returns>
        /// Наблюдаемый объект источника потоков видеокамер.
        /// </returns>
        private IObservable<IList<Pair<string,int>>> createVideoStreamsObservable()
        {
            // Follows the CameraStreams of every binding. After the 300 ms quiet period, only the
            // list from the last binding that changed is passed on. DistinctUntilChanged then
            // drops it if it equals the previous list under the list's default equality.
            return DataSource.CameraBindings
                .Connect()
                .MergeMany(binding =>
                    binding.WhenValueChanged(b => b.CameraStreams)).Throttle(TimeSpan.FromMilliseconds(300)).Select(v=>v)
                       .DistinctUntilChanged();
        }

        /// <summary>
        /// Обновляет статус доступности управляющих полей.
        /// </summary>
        /// <param name="enabled"> Состояние доступности управляющих полей. </param>
        private void updateEnableControls(bool enabled)
        {
            // Every editor, including the storyboards combo on the next line, gets the same
            // enabled state.
            _recordPeriodCombo.Enabled
                = _bufferingTimeTextBox.Enabled
                    = _depthTextBox.Enabled
                        = _customFpsCombo.Enabled
                    = _streamCombo.Enabled
                    
                            = enabled;

            _bindDetectorStoryboardsCombo.Enabled = enabled;

        }

        /// <summary>
        /// Обновляет источник данных комбобокса.
        /// </summary>
        /// <typeparam name="TValue">Тип значения списка.</typeparam>
        /// <param name="combo">Управляющий элемент.</param>
        /// <param name="source">Источник данных элементов списка.</param>
        private void updateComboDataSource<TValue>(ComboBox combo, IList<Pair<string, TValue>> source)
        {
            // The current pair is read before the data source is replaced. Assigning a new
            // DataSource resets the selection.
            var selectedItem = combo.SelectedItem as Pair<string, TValue>;
            combo.DataSource = source.Clone();

            if (selectedItem != null && selectedItem.First != null)
            {
                // The old choice is found again by display text, not by value. Example: selected
                // ("Main", 1) and a new list holding ("Main", 3) makes SelectedValue 3. If no text
                // matches, the selection is whatever the new DataSource set.
                var selectedItemSource = source.FirstOrDefault(p => p.First == selectedItem.First);
                if (selectedItemSource != null)
                {
                    combo.SelectedValue = selectedItemSource.Second;
                }

            }
        }

        /// <summary>
        /// Обработчик события - ввод с клавиатуры.
        /// </summary>
        /// <param name="sender">Событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void onlyNumbers_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as backspace (code 8) are below space and pass. Every other
            // key passes only if it is one of the culture's native digits. Example: '7' is
            // accepted, '.' and '-' are rejected.
            if (e.KeyChar > ' ' && !CultureInfo.CurrentCulture.NumberFormat.NativeDigits.Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Вызывается перед тем, как изменится источник данных.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            // Subscriptions are dropped before the data source changes, and OnDataSourceUpdated
            // subscribes again to the new one.
            unsubscribeFromEvents();
        }

        /// <summary>
        /// Вызывается после изменения источника данных.
        /// </summary>
        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            // The base finishes the update first, so subscribeToEvents reads the new
            // DataSource.CameraBindings and RecordModeValues.
            subscribeToEvents();
        }
    }

}
#pragma warning restore 1591
