/*
 * Shows map providers in a list on the left and a property grid for the chosen provider on the
 * right. The constructor builds the layout, gives the grid a site with icon services, passes the
 * supported providers to the list view and subscribes to its selection. Bind forwards a sorted
 * change-set stream to the list view, which fills the list. Each selection change loads the
 * selected item into the grid and shows its name in the properties header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Norvivio.Bl.Maps;
using DynamicData;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;

public sealed class MapProviderSettingsEditor : BaseEditor, IWinFormsControl, ISupportInitialize
{
    private IContainer components;

    private NonFlickerTableLayoutPanel _baseLayoutPanel;

    private MapProviderListView _mapProviderListView;

    private GroupBoxWithHeader _propertiesGroupBox;

    private GroupBoxWithHeader _listViewGroupBox;

    private ConfigurationPropertyGrid _mapProviderPropertyGrid;

    /// <summary>
    /// Passes the list view's stream through unchanged, so subscribers get its add requests
    /// directly.
    /// </summary>
    public IObservable<MapProvider> AddMapProviderRequested => _mapProviderListView.AddMapProviderRequested;

    public MapProviderSettingsEditor(IReadOnlyList<MapProvider> supportedMapProviders)
    {
        InitializeComponent();
        _listViewGroupBox.HeaderText = StringResources.MapProviderSettingsEditor_MapProviderListViewTitle;
        WinFormControlAppearanceSetter.SetAppearance(this);
        // The property grid reads IPropertyValueUIService from its Site, which lets it draw the
        // error and modified icons beside property values.
        assignPropertyGridSite(string.Empty, _mapProviderPropertyGrid);
        _mapProviderListView.SupportedMapProviders = supportedMapProviders;
        _mapProviderListView.SelectedItemChanged += mapProviderListView_SelectedItemChanged;
    }

    public void Bind(IObservable<ISortedChangeSet<IMapProviderTypeDescriptor, string>> source)
    {
        _mapProviderListView.Bind(source);
    }

    private void mapProviderListView_SelectedItemChanged(object sender, EventArgs e)
    {
        // When the selection clears, SelectedItem is null, so the grid empties and the header
        // falls back to an empty string.
        _mapProviderPropertyGrid.SelectedObject = _mapProviderListView.SelectedItem;
        _propertiesGroupBox.HeaderText = _mapProviderListView.SelectedItem?.Name ?? "";
    }

    private void assignPropertyGridSite(string propertyGridName, IComponent propertyGrid)
    {
        PropertyValueStatusService propertyValueStatusService = new PropertyValueStatusService
        {
            ErrorIcon = WinFormControlAppearanceSetter.Style.PropertyErrorStatusImage,
            ModifiedIcon = WinFormControlAppearanceSetter.Style.PropertyModifiedStatusImage
        };
        PropertyGridSite value = new PropertyGridSite(propertyGridName, propertyGrid);
        value.AddService<IPropertyValueUIService>(propertyValueStatusService);
        propertyGrid.Site = value;
    }

    public Control Control => this;

    /// <summary>
    /// Both methods are empty, so the ISupportInitialize calls in InitializeComponent have no
    /// effect here.
    /// </summary>
    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The layout uses three columns: a fixed 300-pixel list, a fixed 510-pixel properties box and
    /// a remainder column that stretches. The properties box is docked to the top at a height of
    /// 270.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        _baseLayoutPanel = new NonFlickerTableLayoutPanel();
        _mapProviderListView = new MapProviderListView();
        _propertiesGroupBox = new GroupBoxWithHeader();
        _listViewGroupBox = new GroupBoxWithHeader();
        _mapProviderPropertyGrid = new ConfigurationPropertyGrid
        {
            Dock = DockStyle.Fill,
            ToolbarVisible = false
        };
        _baseLayoutPanel.SuspendLayout();
        ((ISupportInitialize)this).BeginInit();
        SuspendLayout();
        _baseLayoutPanel.ColumnCount = 3;
        _baseLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300f));
        _baseLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 510f));
        _baseLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _baseLayoutPanel.Controls.Add(_listViewGroupBox, 0, 0);
        _baseLayoutPanel.Controls.Add(_propertiesGroupBox, 1, 0);
        _baseLayoutPanel.Dock = DockStyle.Fill;
        _baseLayoutPanel.Location = new Point(0, 0);
        _baseLayoutPanel.Name = "_baseLayoutPanel";
        _baseLayoutPanel.RowCount = 1;
        _baseLayoutPanel.RowStyles.Add(new RowStyle());
        _baseLayoutPanel.TabIndex = 0;
        _mapProviderListView.Dock = DockStyle.Left;
        _mapProviderListView.Name = "_mapProviderListView";
        _mapProviderListView.Size = new Size(300, 546);
        _mapProviderListView.TabIndex = 0;
        _listViewGroupBox.BorderStyle = BorderStyle.FixedSingle;
        _listViewGroupBox.Dock = DockStyle.Fill;
        _listViewGroupBox.HeaderText = "[group]";
        _listViewGroupBox.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Regular, GraphicsUnit.Point, 1);
        _listViewGroupBox.SetControlToContainer(_mapProviderListView);
        _listViewGroupBox.Margin = new Padding(0, 0, 0, 0);
        _listViewGroupBox.Name = "_listViewGroupBox";
        _listViewGroupBox.Size = new Size(250, 591);
        _listViewGroupBox.TabIndex = 0;
        _listViewGroupBox.TabStop = false;
        _propertiesGroupBox.BorderStyle = BorderStyle.FixedSingle;
        _propertiesGroupBox.Dock = DockStyle.Top;
        _propertiesGroupBox.Height = 270;
        _propertiesGroupBox.HeaderText = "[group]";
        _propertiesGroupBox.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Regular, GraphicsUnit.Point, 1);
        _propertiesGroupBox.SetControlToContainer(_mapProviderPropertyGrid);
        _propertiesGroupBox.Location = new Point(560, 0);
        _propertiesGroupBox.Margin = new Padding(10, 0, 0, 0);
        _propertiesGroupBox.Name = "_propertiesGroupBox";
        _propertiesGroupBox.Size = new Size(161, 591);
        _propertiesGroupBox.TabIndex = 0;
        _propertiesGroupBox.TabStop = false;
        Name = "MapProviderSettingsEditor";
        Controls.Add(_baseLayoutPanel);
        MinimumSize = new Size(583, 0);
        Size = new Size(583, 796);
        Dock = DockStyle.Fill;
        _baseLayoutPanel.ResumeLayout(false);
        ((ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
