/*
 * Hosts a caption strip, a thin span image and either a desktop layout panel or a desktop editor,
 * stacked top to bottom with a SpringLayout. Each of the three view methods swaps the hosted
 * control if needed, restores the panel padding, passes in the desktop data, rebuilds the
 * constraints and sets edit mode. Setting edit mode also toggles the edit button. The caption
 * buttons raise Edit, Identify and Pin. _currentControl is the shared state the constraints hang
 * on, so layout only happens once a view method has run.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IUIAProviderSupport = DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport;


namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
  public class VideoWallDesktopContainer : Widget.Widget, IVideoWallDesktopContainer
  {
    #region Constants

    public const string TOP_SPAN_SKIN_ID = "{25E23DE8-55EE-43C3-B52F-C7D1F8CF98D8}";
    public const string NAME_LABEL_SKIN_ID = "{8B2F70E4-296B-4474-85AC-1EAF5A2520CC}";
    public const string PIN_BUTTON_SKIN_ID = "D80815F6-A0C3-4819-9011-05E643364784";

    private const int NAME_PANEL_HEIGHT = 30;
    private const int SPAN_HEIGHT = 3;
    private const int CAPTION_PANEL_CONTROLS_DISTANCE = 2;
    private const int CAPTION_PANEL_SIDE_DISTANCE = 5;

    #endregion

    #region Fields

    /// <summary>
    /// Captured once in the constructor. Each view call restores it before updatePanelSize may
    /// widen the padding, so widening offsets never pile up across calls.
    /// </summary>
    private readonly Padding _panelDefaultPadding;
    private readonly SpringLayout _layout;
    private readonly IGraphicControlsFactory _factory;
    private readonly IImageBox _topSpanImage;
    
    private IWidget _captionPanel;
    private ILabel _captionLabel;
    private IToggleButton _pinButton;
    private Button _editButton;
    private Button _identifyButton;
    private IDesktopLayoutPanel _panel;    
    private IVideoWallDesktopEditor _editor;    
    /// <summary>
    /// Either _panel or _editor, whichever is currently in Controls. It is null until the first
    /// view call, and setConstraints returns early while it is null.
    /// </summary>
    private IGraphicControl _currentControl;    
    private bool _isEditMode;

    #endregion

    #region Constructor

    public VideoWallDesktopContainer(string skinId, IDesktopLayoutPanel panel, IVideoWallDesktopEditor editor, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
      : base(skinId, renderer, factory.LayerFactory)
    {
      _factory = Guard.ArgumentNotNull(factory, nameof(factory));

      // Kept in _layout as well so setConstraints and GetPreferredSize can use the SpringLayout
      // without casting Layout.
      Layout = _layout = new SpringLayout();

      _topSpanImage = factory.CreateImageBox(TOP_SPAN_SKIN_ID);
      // Width 0 because the horizontal extent comes from the constraints in setConstraints; only
      // the height of 3 is fixed here.
      _topSpanImage.Size = new Size(0, SPAN_HEIGHT);
      Controls.Add(_topSpanImage);

      createCaptionPanelWithButtons();
      
      _panel = panel;
      _editor = editor;

      Layer = _factory.LayerFactory.GetTopLayer();

      // Reads the panel, so a null panel fails here with a NullReferenceException.
      _panelDefaultPadding = _panel.Padding;
    }

    #endregion

    #region Properties

    public bool IsEditMode
    {
      get
      {
        return _isEditMode;
      }
      private set
      {
        _isEditMode = value;
        // The edit button is visible only outside edit mode and outside single-layout viewing,
        // which means only while a virtual desktop is being viewed.
        _editButton.IsVisible = !value && !_panel.IsSingleDesktopLayoutViewing;
      }
    }

    public bool IsPinned
    {
      get
      {
        return _pinButton.IsChecked;
      }
    } 

    #endregion

    #region Events

    /// <summary>
    /// Handlers are attached directly to the edit button's Click.
    /// </summary>
    public event EventHandler Edit
    {
      add
      {
        _editButton.Click += value;
      }
      remove
      {
        _editButton.Click -= value;
      }
    }

    public event EventHandler<IdentifyMonitorsEventArgs> Identify;

    public event DataEventHandler<bool> Pin;

    #endregion

    #region Public methods

    public void Close()
    {
      Parent?.Controls.Remove(this);
    }

    public void EditVideoWallDesktop(IVideoWallVirtualDesktop videoWallDesktop, ICollection<IDesktopLayout> desktopLayouts)
    {
      // The swap happens only on a change, so repeated edit calls don't remove and re-add the
      // editor.
      if (_currentControl != _editor)
      {
        Controls.Remove(_panel);
        Controls.Add(_editor);
        _currentControl = _editor;
      }

      _panel.Padding = _panelDefaultPadding;
      _editor.SetVirtualDesktop(videoWallDesktop, desktopLayouts);
      _captionLabel.Text = StringResources.VideoWallDesktopPanel_Caption;
      // Constraints must be rebuilt after the swap because they reference _currentControl.
      // IsEditMode is set last, so the button visibility uses the panel state that applies after
      // this call.
      setConstraints();
      IsEditMode = true;
    }

    public void ViewVideoWallDesktop(IVideoWallVirtualDesktop videoWallDesktop, ICollection<IDesktopLayout> desktopLayouts)
    {
      if (_currentControl != _panel)
      {
        Controls.Remove(_editor);
        Controls.Add(_panel);
        _currentControl = _panel;
      }

      _captionLabel.Text = StringResources.VideoWallDesktopPanel_Caption;
      _panel.Padding = _panelDefaultPadding;
      _panel.SetVirtualDesktop(videoWallDesktop, desktopLayouts);
      // Runs after SetVirtualDesktop, so the panel's mode and width reflect the new content. It
      // also runs before setConstraints, so the layout sees the final panel size.
      updatePanelSize();
      setConstraints();
      IsEditMode = false;
    }

    public void ViewSingleDesktopLayout(IDesktopLayout desktopLayout)
    {
      if (_currentControl != _panel)
      {
        Controls.Remove(_editor);
        Controls.Add(_panel);
        _currentControl = _panel;
      }

      // In single-layout viewing the caption shows the layout's host name instead of the generic
      // caption.
      _captionLabel.Text = desktopLayout.HostName;
      _panel.Padding = _panelDefaultPadding;
      _panel.SetSingleDesktopLayout(desktopLayout);
      updatePanelSize();
      setConstraints();
      IsEditMode = false;
    }

    #endregion

    #region Overriden methods

    protected override void OnSkinApplied()
    {
      // Constraint offsets read Padding, so they are reapplied when a skin is applied, before the
      // base handling.
      setConstraints();
      base.OnSkinApplied();
    }

    protected override Size GetPreferredSize(Size proposedSize)
    {
      proposedSize = ApplySizeConstraints(proposedSize);
      // The preferred size is the layout's own preferred size plus padding, limited by the
      // proposed size after ApplySizeConstraints.
      return (_layout.GetPreferredLayoutSize(this) + Padding.Size)
                                                .IntersectSizes(proposedSize);
    } 

    #endregion

    #region Private methods

    private void createCaptionPanelWithButtons()
    {
      // The caption panel has its own SpringLayout and a fixed height of 30; its width comes from
      // setConstraints.
      _captionPanel = _factory.CreateWidget(string.Empty);
      _captionPanel.Size = new Size(0, NAME_PANEL_HEIGHT);
      _captionPanel.Layout = new SpringLayout();
      Controls.Add(_captionPanel);

      // Creation order sets the order of _captionPanel.Controls. All four controls must exist
      // before setCaptionPanelConstraint references them.
      createCaptionLabel();
      createPinButton();
      createEditButton();
      createIdentifyButton();

      setCaptionPanelConstraint();
    }

    private void createPinButton()
    {
      _pinButton = _factory.CreateSimpleToggleButton(PIN_BUTTON_SKIN_ID);
      // Raised on every click with the toggle's current on state.
      _pinButton.Click += (s, e) => CallHelper.Call(this, Pin, _pinButton.IsToggleOn);
      _captionPanel.Controls.Add(_pinButton);
    }

    private void createEditButton()
    {
      _editButton = new Button("Boards.editBTN");
      // It stays hidden until the IsEditMode setter reveals it.
      _editButton.IsVisible = false;
      _editButton.ToolTipInfo.Title = StringResources.BoardContainer_EditButton;
      _captionPanel.Controls.Add(_editButton);
    }

    private void createIdentifyButton()
    {
      _identifyButton = new Button("Boards.identifyBtn");
      _identifyButton.ToolTipInfo.Title = StringResources.BoardContainer_IdentifyButton;
      _captionPanel.Controls.Add(_identifyButton);

      _identifyButton.Click += identifyButton_Click;
    }

    private void identifyButton_Click(object sender, EventArgs e)
    {
      // A host name is passed only in single-layout viewing; otherwise the arguments carry none.
      var eventArgs = _panel.IsSingleDesktopLayoutViewing ? new IdentifyMonitorsEventArgs(_panel.SingleDesktopLayout.HostName) : new IdentifyMonitorsEventArgs();
      CallHelper.Call(this, Identify, eventArgs);
    }

    private void createCaptionLabel()
    {
      _captionLabel = _factory.CreateLabel(NAME_LABEL_SKIN_ID);
      _captionLabel.AutoSize = true;
      _captionLabel.Size = new Size(0, NAME_PANEL_HEIGHT);
      _captionPanel.Controls.Add(_captionLabel);
    }

    private void setCaptionPanelConstraint()
    {
      var captionPanelLayout = (SpringLayout)_captionPanel.Layout;

      // Buttons chain from right to left. The pin button sits 5 from the panel's right edge, and
      // each next button's right edge sits 2 plus its own width left of its neighbour's left edge.
      // Widths are read now, at creation. Example: panel width 300, pin width 20, identify width
      // 24 gives pin right 295, pin left 275, and identify right 275 - 2 - 24 = 249.
      captionPanelLayout.SetConstraint(Edge.Right, _pinButton, -CAPTION_PANEL_SIDE_DISTANCE, Edge.Right, _captionPanel);
      captionPanelLayout.SetConstraint(Edge.VerticalCenter, _pinButton, 1, Edge.VerticalCenter, _captionPanel);

      captionPanelLayout.SetConstraint(Edge.Right, _identifyButton, -CAPTION_PANEL_CONTROLS_DISTANCE - _identifyButton.Width, Edge.Left, _pinButton);
      captionPanelLayout.SetConstraint(Edge.VerticalCenter, _identifyButton, 1, Edge.VerticalCenter, _captionPanel);

      captionPanelLayout.SetConstraint(Edge.Right, _editButton, -CAPTION_PANEL_CONTROLS_DISTANCE - _editButton.Width, Edge.Left, _identifyButton);
      captionPanelLayout.SetConstraint(Edge.VerticalCenter, _editButton, 1, Edge.VerticalCenter, _captionPanel);

      captionPanelLayout.SetConstraint(Edge.Left, _captionLabel, CAPTION_PANEL_SIDE_DISTANCE, Edge.Left, _captionPanel);
      // The label stretches to the panel's right edge, so it spans the area under the buttons.
      captionPanelLayout.SetConstraint(Edge.Right, _captionLabel, 0, Edge.Right, _captionPanel);
      captionPanelLayout.SetConstraint(Edge.VerticalCenter, _captionLabel, 0, Edge.VerticalCenter, _captionPanel);
    }

    private void setConstraints()
    {
      if (_currentControl == null) return;

      // Clears the old constraints, which may reference a control that was just swapped out.
      _layout.DiscardConstraints();
      _layout.SetConstraint(Edge.Top, _captionPanel, Padding.Top, Edge.Top, this);
      _layout.SetConstraint(Edge.Left, _captionPanel, Padding.Left, Edge.Left, this);
      // The caption panel's right edge follows the hosted control's right edge, so the caption is
      // as wide as the panel or editor.
      _layout.SetConstraint(Edge.Right, _captionPanel, -Padding.Right, Edge.Right, _currentControl);

      _layout.SetConstraint(Edge.Left, _topSpanImage, 2, Edge.Left, this);
      _layout.SetConstraint(Edge.Right, _topSpanImage, -SPAN_HEIGHT - Padding.Right, Edge.Right, _currentControl);
      _layout.SetConstraint(Edge.Top, _topSpanImage, 0, Edge.Bottom, _captionPanel);

      _layout.SetConstraint(Edge.Top, _currentControl, +0, Edge.Bottom, _topSpanImage);
      _layout.SetConstraint(Edge.Left, _currentControl, Padding.Left, Edge.Left, this);

      InvalidateLayout();
    }

    private void updatePanelSize()
    {
      // The edit button is hidden in single-layout viewing, so it is left out of the width count.
      // The label is always counted.
      var buttons = _panel.IsSingleDesktopLayoutViewing 
                  ? _captionPanel.Controls.Where(e => !e.Equals(_editButton)).ToList()
                  : _captionPanel.Controls.ToList();

      // Example: label 100, pin 20, edit 24, identify 24 gives 168 + 3 * 2 + 5 * 2 = 184.
      int minWidth = buttons.Select(c => c.Width).Sum() + (buttons.Count - 1) * CAPTION_PANEL_CONTROLS_DISTANCE + CAPTION_PANEL_SIDE_DISTANCE * 2;
      if (minWidth > _panel.Width)
      {
        // Both callers have just set _currentControl to _panel. With a panel width of 150 and a
        // minWidth of 184, the offset is 17 on each side and the panel becomes 184 wide. Integer
        // division drops an odd pixel.
        int panelPaddingOffset = (minWidth - _currentControl.Width) / 2;
        _panel.Padding = _panelDefaultPadding + new Padding(panelPaddingOffset, 0, panelPaddingOffset, 0);
        _panel.Size = new Size(minWidth, _panel.Height);
      }
    }

    #endregion
  }
}
