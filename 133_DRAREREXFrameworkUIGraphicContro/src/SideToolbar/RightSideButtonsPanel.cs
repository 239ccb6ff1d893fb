/*
 * Builds a narrow vertical strip of four skinned buttons (archive, maximised archive, event and
 * PTZ) through the injected controls factory and stacks them with a spring layout against the
 * strip's left edge. The constructor creates and configures every button first and only then
 * attaches the constraints, because each constraint refers to button instances. All buttons start
 * hidden, and callers toggle them through the public properties. Visibility changes of the
 * archive, event and PTZ buttons are re-raised as this panel's own visible-changed notification.
 */
namespace DRAREREX.Framework.UI.GraphicControls.SideToolbar {

  #region Using Directives

  using BaseUtils;
  using Contracts.Factories;
  using Contracts.GraphicControls;
  using Contracts.GraphicControls.SideToolbar;
  using Layouts;
  using Contracts.LayoutManager;
  using global::System;
  using global::System.Drawing;

  #endregion
  #region RightSideButtonsPanel

  public class RightSideButtonsPanel : Widget.Widget, IRightSideButtonsPanel {
    /// <summary>
    /// Skin identifiers passed to the controls factory, one for each button created in
    /// initializeFormControls.
    /// </summary>
    public const string TO_EVENT_BUTTON_SKIN_ID   = "{838815A1-3147-410C-8E5B-9D8353B18628}";
    public const string TO_ARCHIVE_BUTTON_SKIN_ID = "{20DCA51E-D768-444D-96CD-1A8AD2C64501}";
    public const string TO_ARCHIVE_MAX_BUTTON_SKIN_ID = "{A4EB4D7A-41BA-48F7-97A1-FCD663443CED}";
    public const string TO_PTZ_BUTTON_SKIN_ID     = "{3CD42F2A-44B4-44B7-943D-1D99BFB930B1}";
    #region properties

    public Contracts.GraphicControls.Button.ISimpleButton ToArchiveMaxButton { get; set; }

    public Contracts.GraphicControls.Button.ISimpleButton ToArchiveButton { get; set; }

    public Contracts.GraphicControls.Button.ISimpleButton ToEventButton { get; set; }

    public Contracts.GraphicControls.Button.ISimpleButton ToPTZButton { get; set; }

    public IGraphicControlsFactory ControlsFactory { get; private set; }

    #endregion

    #region .ctor

    /// <summary>
    /// A null factory is rejected by Guard before any button is created. The width is fixed at 18
    /// while the height starts at 0. The order of the two calls matters: setControlsConstraint
    /// reads the button properties, so running it first would hand null controls to the layout.
    /// </summary>
    public RightSideButtonsPanel(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer,
       IGraphicControlLayerFactory layerFactory) : base (skinId, renderer, layerFactory) {
      ControlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
      Size            = new Size(18, 0);
      initializeFormControls();
      setControlsConstraint();
    }

    #endregion

    /// <summary>
    /// Checks only the archive and PTZ buttons, so a strip showing only the event or maximise
    /// button reports false.
    /// </summary>
    public bool IsButtonsVisible() {
      return ToArchiveButton.IsVisible || ToPTZButton.IsVisible;
    }

    #region Private Methods

    /// <summary>
    /// Each button is put on the factory's top layer, hidden and added to Controls, so this panel
    /// draws it and lays it out. The three composite buttons rotate their text 90 degrees
    /// counter-clockwise so the labels run along the vertical strip.
    /// </summary>
    private void initializeFormControls() {
      ToArchiveMaxButton = ControlsFactory.CreateSimpleButton(TO_ARCHIVE_MAX_BUTTON_SKIN_ID);
      ToArchiveMaxButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
      ToArchiveMaxButton.ToolTipInfo.Title = Framework.UI.LocalizableResources.StringResources.UIOptionsEditor_UseFullScreen;
      ToArchiveMaxButton.IsVisible = false;
      ToArchiveMaxButton.ClippingState = true;
      Controls.Add(ToArchiveMaxButton);

      ToArchiveButton = ControlsFactory.CreateCompositeBackgroundButton(TO_ARCHIVE_BUTTON_SKIN_ID);
      ToArchiveButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
      ToArchiveButton.TextRotateType = Contracts.GraphicControls.Label.RotateType.Ccw90;
      ToArchiveButton.Text = Framework.UI.LocalizableResources.StringResources.OpenTimelinePanel;
      ToArchiveButton.IsVisible = false;
      // Only the three composite buttons are subscribed, so showing or hiding the maximise button
      // raises no panel notification.
      ToArchiveButton.VisibleChanged += button_VisibleChanged;
      ToArchiveButton.ClippingState = true;
      Controls.Add(ToArchiveButton);

      ToEventButton = ControlsFactory.CreateCompositeBackgroundButton(TO_EVENT_BUTTON_SKIN_ID);
      ToEventButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
      ToEventButton.TextRotateType = Contracts.GraphicControls.Label.RotateType.Ccw90;
      ToEventButton.Text = Framework.UI.LocalizableResources.StringResources.PanelSelectorView_EventPanel_Name;
      ToEventButton.IsVisible = false;
      ToEventButton.VisibleChanged += button_VisibleChanged;
      ToEventButton.ClippingState = true;
      Controls.Add(ToEventButton);

      ToPTZButton = ControlsFactory.CreateCompositeBackgroundButton(TO_PTZ_BUTTON_SKIN_ID);
      ToPTZButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
      ToPTZButton.TextRotateType = Contracts.GraphicControls.Label.RotateType.Ccw90;
      ToPTZButton.Text = Framework.UI.LocalizableResources.StringResources.PTZPanel;
      ToPTZButton.ToolTipInfo.Title = Framework.UI.LocalizableResources.StringResources.OpenPTZPanel;
      ToPTZButton.IsVisible = false;
      ToPTZButton.VisibleChanged += button_VisibleChanged;
      Controls.Add(ToPTZButton);
    }

    /// <summary>
    /// Forwards a child's visibility change as this panel's own, so a subscriber to the panel hears
    /// when buttons appear or disappear.
    /// </summary>
    private void button_VisibleChanged(object sender, EventArgs e) {
      OnVisibleChanged();
    }

    /// <summary>
    /// Every button is pinned to the panel's left edge, and the archive button anchors the vertical
    /// stack. Its bottom sits on the panel's vertical centre, the maximise button stacks directly
    /// above it, and the PTZ button goes above the maximise button with an offset of -1. The event
    /// button hangs below the archive button. For example, with a panel height of 200, the archive
    /// button ends at y 100 and the event button starts there.
    /// </summary>
    private void setControlsConstraint() {
      SpringLayout layout = new SpringLayout();
      Layout = layout;
      layout.SetConstraint(Edge.Left, ToArchiveButton, 0, Edge.Left, this);
      layout.SetConstraint(Edge.Bottom, ToArchiveButton, 0, Edge.VerticalCenter, this);
      layout.SetConstraint(Edge.Left, ToArchiveMaxButton, 0, Edge.Left, this);
      layout.SetConstraint(Edge.Bottom, ToArchiveMaxButton, 0, Edge.Top, ToArchiveButton);
      layout.SetConstraint(Edge.Left, ToEventButton, 0, Edge.Left, this);
      layout.SetConstraint(Edge.Top, ToEventButton, 0, Edge.Bottom, ToArchiveButton);
      layout.SetConstraint(Edge.Left, ToPTZButton, 0, Edge.Left, this);
      layout.SetConstraint(Edge.Bottom, ToPTZButton, -1, Edge.Top, ToArchiveMaxButton);
    }

    #endregion
  }

  #endregion
}
