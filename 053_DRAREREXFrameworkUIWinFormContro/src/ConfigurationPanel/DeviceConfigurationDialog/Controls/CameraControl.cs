using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
    public class CameraControl : GridWithPreview, ICameraControl
    {
        /// <summary>
        /// The buttons holder sits to the right of the preview, so its width is taken from the
        /// available width when it is visible. For example, a base of 400 and a holder of 34 leaves
        /// 366.
        /// </summary>
        protected override int PreviewGroupBoxMaxWidth => base.PreviewGroupBoxMaxWidth
                                                          - (_maskButtonsHolder.Visible ? _maskButtonsHolder.Width : 0);

        /// <summary>
        /// Gets stream property grid
        /// </summary>
        public PropertyGrid StreamPropertyGrid => _streamPropertyGrid;

        /// <summary>
        /// Occurs when pause button clicked.
        /// </summary>
        public event DataEventHandler<bool> PauseButtonCheckedChanged;

        /// <summary>
        /// Occurs when privacy mask button checked state changed.
        /// </summary>
        public event DataEventHandler<bool> PrivacyMaskButtonCheckedChanged;

        /// <summary>
        /// Occurs when overlay text button checked state changed.
        /// </summary>
        public event DataEventHandler<bool> OverlayTextButtonCheckedChanged;

        /// <summary>
        /// Gets/sets flag indicating whether the privacy mask is active.
        /// </summary>
        public bool IsPrivacyMaskActive
        {
            get { return _privacyMaskButton.IsChecked; }
            set { _privacyMaskButton.IsChecked = value; }
        }

        /// <summary>
        /// Gets/sets flag indicating whether the overlay text is visible.
        /// </summary>
        public bool IsOverlayTextActive
        {
            get { return _overlayTextButton.IsChecked; }
            set { _overlayTextButton.IsChecked = value; }
        }

        /// <summary>
        /// Gets/sets is VideoFrozen.
        /// </summary>
        public bool IsVideoFrozen
        {
            get { return _pauseButton.IsChecked; }
            set { _pauseButton.IsChecked = value; }
        }

        /// <summary>
        /// Gets the width of buttons holder
        /// </summary>
        public int ButtonsHolderWidth => _maskButtonsHolder.Width;
        /// <summary>
        /// This field initializer runs before the constructor body, so the panel already exists
        /// when InitializeComponent assigns its layout.
        /// </summary>
        private DRAREREX.Framework.UI.GraphicControls.UniversalControls.UniversalWidget _controlPanel = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.UniversalWidget();


        /// <summary>
        /// Initializes a new instance of the <see cref="CameraControl"/> class.
        /// </summary>
        public CameraControl()
        {
            InitializeComponent();

            // Handlers are attached after InitializeComponent, because the buttons are created
            // there.
            _pauseButton.CheckedChanged += pauseButton_CheckedChanged;
            _privacyMaskButton.CheckedChanged += onPrivacyMaskButtonCheckedChanged;
            _overlayTextButton.CheckedChanged += onOverlayTextButtonCheckedChanged;
        }

        /// <summary>
        /// Update object grid
        /// </summary>
        public void UpdateStreamGrid(IBaseObjectDescriptor descriptor, bool forceUpdate = false)
        {
            if (descriptor == null)
                return;

            // Expanded names and the scroll position are captured before SelectedObject is
            // replaced, because replacing it rebuilds the grid items. Any exception is logged and
            // not rethrown to the caller.
            try
            {
                // сохраняем данные о свойствах свернутых в проперти гриде
                var expandedPropertyNames = _streamPropertyGrid.GetRootChildItems()
                    .Where(i => i.Expanded && i.PropertyDescriptor != null)
                    .Select(i => i.PropertyDescriptor.Name)
                    .ToList();

                // запоминаем, до какой позиции доскроллили проперти грид
                var vscroll = _streamPropertyGrid.Controls.OfType<Control>().FirstOrDefault(ctl => ctl?.AccessibilityObject?.Role == AccessibleRole.Table)?.Controls.OfType<VScrollBar>().FirstOrDefault();
                var stackedViewPoint = vscroll?.Value;

                // When the same object is already shown and forceUpdate is false, the grid keeps
                // its current items and only the expansion and scroll are reapplied.
                var sameObject = Equals(_streamPropertyGrid.SelectedObject, descriptor);

                if (forceUpdate || !sameObject)
                {
                    // На линухе почему то бывает проперти грид не рисует свои айтемы.
                    // Если передерануть его перед установкой нового объекта, всё таки нарисует.
                    if (PortabilityUtils.IsRunUnderUnix)
                    {
                        _streamPropertyGrid.Refresh();
                    }

                    // A descriptor with a single category is sorted alphabetically, so no lone
                    // category header is shown.
                    _streamPropertyGrid.SetPropertySort(descriptor.IsSingleCategory()
                        ? PropertySort.Alphabetical
                        : PropertySort.Categorized);

                    _streamPropertyGrid.SelectedObject = descriptor;
                    // A selected item must exist here, because updatePropertyGridWithAccessPoint
                    // does nothing when SelectedGridItem is null.
                    _streamPropertyGrid.SelectDefaultItem();
                }

                // This may be null when there is no preview. In that case the next call returns
                // immediately.
                var targetAccessPoint = Preview?.VideoStreamAccessPoint;
                updatePropertyGridWithAccessPoint(targetAccessPoint, expandedPropertyNames);

                // возвращаем позицию скрола таблицы проперти
                if (vscroll != null)
                {
                    // The saved position is clamped because the new object may have fewer rows.
                    // For example, a saved value of 120 with a new Maximum of 80 gives 80. When
                    // vscroll is not null, stackedViewPoint was read from it and so always has a
                    // value.
                    vscroll.Value = stackedViewPoint > vscroll.Maximum ? vscroll.Maximum : stackedViewPoint.Value;
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex, "UpdateStreamGrid");
            }
        }

        /// <summary>
        /// Update property grid with current access point
        /// </summary>
        private void updatePropertyGridWithAccessPoint(string targetAccessPoint, List<string> expandedPropertyNames = null)
        {
            // This does nothing unless the grid is alive, has a selected item and a preview
            // exists.
            if (_streamPropertyGrid.IsDisposed ||
                _streamPropertyGrid.SelectedGridItem == null ||
                Preview == null) return;

            // When no item matches the preview's access point, or expanding it throws, this falls
            // back to selecting the stream item through updatePropertyGrid.
            GridItem targetItem = _streamPropertyGrid.FindGridItemByAccessPoint(targetAccessPoint);

            if (targetItem != null)
            {
                try
                {
                    targetItem.Expanded = true;
                    targetItem.Select();

                    // раскрываем элементы, которые изначально были раскрыты до этого обновления
                    if (expandedPropertyNames != null && expandedPropertyNames.Count > 0)
                    {
                        var rootItems = _streamPropertyGrid.GetRootChildItems();
                        if(rootItems == null) return;

                        // Only root items whose names were recorded and that are now collapsed get
                        // expanded. Items already open are left alone.
                        rootItems.Where(i => expandedPropertyNames.Contains(i.PropertyDescriptor?.Name) && !i.Expanded)
                            .ForEach(i => i.Expanded = true);
                    }
                }
                catch (ArgumentException)
                {
                    // также бывает эксепшн при попытке сделать экспанд изначально свернутого элемента - подразумеваем что тогда он будет раскрыт не нами, а пользователем
                    updatePropertyGrid(expandedPropertyNames: expandedPropertyNames);
                }
            }
            else
            {
                updatePropertyGrid(expandedPropertyNames: expandedPropertyNames);
            }
        }

        /// <summary>
        /// Sets the mask buttons visibility.
        /// </summary>
        public void SetMaskButtonsVisibility(bool visibility)
        {
            // An unchanged visibility returns early to avoid a needless realign.
            if (_maskButtonsHolder.Visible == visibility)
                return;

            _maskButtonsHolder.Visible = visibility;
            RealignControls();
        }

        /// <summary>
        /// Обновляет состояние интерфейса или указанного элемента
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            _streamPropertyGrid.Refresh();
        }

        /// <summary>
        /// Add preview
        /// </summary>
        public override void AddPreview(IVideoPreview preview)
        {
            base.AddPreview(preview);

            // A new preview can have a different access point, so the matching stream item is
            // selected again.
            updatePropertyGrid();
        }

        /// <summary>
        /// Очищает состояние StreamItemGrid
        /// </summary>
        public void ClearStreamGrid()
        {
            if (_streamPropertyGrid.IsDisposed)
                return;

            // Clearing the selected object empties the grid. A disposed grid is skipped.
            _streamPropertyGrid.SelectedObject = null;
        }

        /// <summary>
        /// Called when preview video stream type change requested.
        /// </summary>
        protected override void OnPreviewVideoStreamTypeChangeRequested()
        {
            // After a stream type change, the grid is re-pointed to the stream item of the new
            // access point.
            updatePropertyGrid();
        }

        /// <summary>
        /// Allow derived classes to realign controls in the parent panel.
        /// </summary>
        protected override void RealignControls()
        {
            base.RealignControls();

            if (Preview == null || _streamPropertyGrid == null)
                return;

            // The quality selector is turned on at every realign while a preview exists.
            Preview.ShowQualitySelector = true;

            // This centers the preview within the available width. For example, 366 available and
            // a 300-wide preview gives an offset of 33. A preview wider than the space is not
            // shifted.
            int xOffset = PreviewGroupBoxMaxWidth > Preview.Width
                ? (PreviewGroupBoxMaxWidth - Preview.Width) / 2
                : 0;
            Preview.Location = new Point(Preview.Location.X + xOffset, Preview.Location.Y);

            // The grid panel gets the remaining height below the preview, minus the top dialog
            // padding.
            var propertiesSize = new Size(
                PreviewGroupBoxMaxWidth,
                ClientSize.Height - Preview.Height - BaseStyle.DefaultPaddingForDialogControls.Top);
            PlaceControlOnTheMainPanel(_streamPropertiesPanel, propertiesSize,
                _streamPropertiesPanel.Padding,
                PropertiesGroupBox, Preview);            

            // The holder is top-aligned with the preview and placed right after it.
            _maskButtonsHolder.Location = new Point(Preview.Right, Preview.Top);
            
        }

        /// <summary>
        /// Called when preview size changed.
        /// </summary>
        protected override void OnPreviewSizeChanged()
        {
            // Drawing is suspended so the intermediate layout is not painted. ResumeDrawing at the
            // end must be reached to show the control again.
            ControlHelper.SuspendDrawing(this);

            // NOTE: Save current bounds of the given control for later invalidation.
            var oldBounds = _streamPropertiesPanel.Bounds;

            // Unlike RealignControls, the panel width here follows the preview width, not the
            // maximum preview group width.
            var propertiesSize = new Size(Preview.Width,
                ClientSize.Height - Preview.Height - BaseStyle.DefaultPaddingForDialogControls.Top);
            PlaceControlOnTheMainPanel(_streamPropertiesPanel, propertiesSize, _streamPropertiesPanel.Padding,
                PropertiesGroupBox, Preview);

            // NOTE: Invalidate combined bounds to refresh all moved controls.
            var newBounds = _streamPropertiesPanel.Bounds;
            Invalidate(Rectangle.Union(oldBounds, newBounds), true);

            ControlHelper.ResumeDrawing(this, true);
        }

        /// <summary>
        /// Update property grid
        /// </summary>
        /// <param name="selectCurrentStreamItem">flag of need to select current stream item</param>
        private void updatePropertyGrid(bool selectCurrentStreamItem = true, List<string> expandedPropertyNames = null)
        {
            if (_streamPropertyGrid.IsDisposed ||
                _streamPropertyGrid.SelectedGridItem == null ||
                Preview == null) return;

            // All items are collapsed, and then the sibling whose expandable type descriptor has
            // the preview's access point is expanded and selected. If none matches, the previously
            // selected item is used.
            if (selectCurrentStreamItem)
            {
                _streamPropertyGrid.CollapseAllGridItems();
                var current = _streamPropertyGrid.SelectedGridItem;
                if (current == null) return;

                // When the root itself is selected, its children are searched. Otherwise the
                // siblings of the selected item are searched.
                var parentSettingsItem = current.GridItemType != GridItemType.Root ? current.Parent : current;
                if (parentSettingsItem?.GridItems == null) return;

                foreach (GridItem item in parentSettingsItem.GridItems)
                {
                    var propDescriptorWrapper = item.PropertyDescriptor as PropertyDescriptorWrapper;
                    var unitProperty = propDescriptorWrapper?.WrappedProperty as IUnitPropertyDescriptor;
                    if (!(unitProperty?.ExpandableTypeDescriptor is IUnitTypeDescriptor typeDescriptor) ||
                        typeDescriptor.AccessPoint != Preview.VideoStreamAccessPoint) continue;
                    current = item;
                    break;
                }

                try
                {
                    current.Expanded = true;
                    current.Select();
                }
                catch (ArgumentException)
                {
                    // Change SelectedObject on this item could throw exception:
                    // at Com.RunClientServer(AsyncExecutor asyncExecutor, Func`1 func)
                    // at CachedValue`2.Get()
                    // at VexelMeasurementFacade.get_measurement_range(UNITsettings* _this, UNITsettings* settings)
                    // at VexelphotoComSettings.get_component_range(UNITsettings* _this, UNITsettings* settings)
                }
            }
            else
            { // NOTE: Обновляем проперти грид не меняя текущий элемент настроек.
                // Раскрываем раскрытые ранее элементы в Property Grid чтобы был понятно, что настройка была изменена (если нет параметров для свойства с именем, то Expanded не присваиваем)
                if (expandedPropertyNames != null && expandedPropertyNames.Count > 0)
                {
                    var rootItems = _streamPropertyGrid.GetRootChildItems();
                    if(rootItems == null) return;

                    rootItems.Where(i => expandedPropertyNames.Contains(i.PropertyDescriptor?.Name) && !i.Expanded)
                        .ForEach(i => i.Expanded = true);

                    // With a list of names, only those items are re-expanded and the selected item
                    // is left as it is.
                    return;
                }

                GridItem current = _streamPropertyGrid.SelectedGridItem;

                if (current != null)
                {
                    // A non-expandable leaf cannot be expanded, so its parent is expanded instead.
                    if (!current.Expandable && current.Parent != null)
                    {
                        current = current.Parent;
                    }

                    try
                    {
                        current.Expanded = true;
                    }
                    catch (ArgumentException)
                    {
                        // Change SelectedObject on this item could throw exception:
                        // at Com.RunClientServer(AsyncExecutor asyncExecutor, Func`1 func)
                        // at CachedValue`2.Get()
                        // at VexelMeasurementFacade.get_measurement_range(UNITsettings* _this, UNITsettings* settings)
                        // at VexelphotoComSettings.get_component_range(UNITsettings* _this, UNITsettings* settings)
                    }
                }
            }
        }

        /// <summary>
        /// Raises event when pause button is clicked.
        /// </summary>
        void pauseButton_CheckedChanged(object sender, EventArgs e)
        {
            CallHelper.Call(PauseButtonCheckedChanged, this, _pauseButton.IsChecked);
        }

        /// <summary>
        /// On privacy mask button checked changed.
        /// </summary>
        void onPrivacyMaskButtonCheckedChanged(object sender, EventArgs e)
        {
            // Privacy mask and overlay text exclude each other. Checking one disables the other,
            // and unchecking re-enables it. The enabled state is set before the event is raised,
            // so handlers already see it.
            _overlayTextButton.IsEnabled = !_privacyMaskButton.IsChecked;
            CallHelper.Call(PrivacyMaskButtonCheckedChanged, this, _privacyMaskButton.IsChecked);
        }

        /// <summary>
        /// On overlay text button checked changed.
        /// </summary>
        void onOverlayTextButtonCheckedChanged(object sender, EventArgs e)
        {
            // This mirrors the privacy mask handler: checking the overlay disables the mask
            // button.
            _privacyMaskButton.IsEnabled = !_overlayTextButton.IsChecked;
            CallHelper.Call(OverlayTextButtonCheckedChanged, this, _overlayTextButton.IsChecked);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize component
        /// </summary>
        private void InitializeComponent()
        {
            _streamPropertyGrid = new ConfigurationPropertyGrid();
            _streamPropertiesPanel = new System.Windows.Forms.TableLayoutPanel();
            _streamPropertiesPanel.SuspendLayout();
            SuspendLayout();
            //
            // _streamPropertyGrid
            //
            _streamPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            _streamPropertyGrid.Location = new System.Drawing.Point(0, 24);
            _streamPropertyGrid.Margin = new System.Windows.Forms.Padding(0);
            _streamPropertyGrid.Name = "_streamPropertyGrid";
            _streamPropertyGrid.Size = new System.Drawing.Size(198, 98);
            _streamPropertyGrid.TabIndex = 1;
            _streamPropertyGrid.ToolbarVisible = false;
            _streamPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            //
            // _streamPropertiesPanel
            //
            _streamPropertiesPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _streamPropertiesPanel.Controls.Add(_streamPropertyGrid, 0, 0);
            _streamPropertiesPanel.Location = new System.Drawing.Point(350, 3);
            _streamPropertiesPanel.Margin = new System.Windows.Forms.Padding(0);
            _streamPropertiesPanel.Name = "_streamPropertiesPanel";
            _streamPropertiesPanel.Size = new System.Drawing.Size(200, 100);
            _streamPropertiesPanel.TabIndex = 2;
            _pauseButton = new Button("Button.DetectorsButtons.Pause");
            _privacyMaskButton = new Button("Button.DetectorsButtons.Mask");
            _overlayTextButton = new Button("Button.DetectorsButtons.Overlay");
            //
            // _pauseButton
            //
            _pauseButton.IsCheckable = true;
            //
            //_privacyMaskButton
            //
            _privacyMaskButton.IsCheckable = true;
            //
            // _overlayTextButton
            //
            _overlayTextButton.IsCheckable = true;
            TableLayout tableLayout = new TableLayout();
            tableLayout.Add(_pauseButton, row: 0, column: 0, alignment: null);
            tableLayout.Add(_privacyMaskButton, row: 1, column: 0, alignment: null);
            tableLayout.Add(_overlayTextButton, row: 2, column: 0, alignment: null);
            _controlPanel.Layout = tableLayout;
            _maskButtonsHolder = new WidgetHolder(_controlPanel, null);
            _maskButtonsHolder.Margin = Padding.Empty;
            _maskButtonsHolder.Size = new Size(34, 250);
            //
            // CameraControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_streamPropertiesPanel);
            Controls.Add(_maskButtonsHolder);
            Name = "CameraControl";
            Controls.SetChildIndex(PropertiesGroupBox, 0);
            Controls.SetChildIndex(_streamPropertiesPanel, 0);
            _streamPropertiesPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        private ConfigurationPropertyGrid _streamPropertyGrid;
        private System.Windows.Forms.TableLayoutPanel _streamPropertiesPanel;
        private Button _pauseButton;
        private Button _privacyMaskButton;
        private Button _overlayTextButton;
        private System.ComponentModel.IContainer components;
        private WidgetHolder _maskButtonsHolder;
    }
}
