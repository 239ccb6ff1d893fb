/*
 * Hosts interchangeable side panels keyed by panel type, each pinned to the toolbar's top, bottom
 * and right edges, and ShowPanel leaves at most one of them visible. A panel is hidden by
 * collapsing its width to zero after its width is remembered in its SidePanelParams entry. It is
 * shown again by restoring the remembered width if its current width is zero. ShowPanel and Hide
 * raise PanelShow and PanelHide, and GetPreferredSize takes its width from the shown panel rather
 * than from the layout.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.SideToolbar {
  /// <summary>
  /// Pairs a registered panel with the width to restore when it is shown again. The width is
  /// mutable because hidePanel refreshes it each time a panel with non-zero width is collapsed.
  /// </summary>
  internal class SidePanelParams {
    public readonly IGraphicControl Panel;

    public int PanelWidth;

    public SidePanelParams(IGraphicControl panel, int width) {
      Panel = panel;
      PanelWidth = width;
    }
  }

  public class SideToolbar : Widget.Widget, ISideToolbar {

    #region Fields

    /// <summary>
    /// One entry per panel type, because AddPanel refuses a second panel for the same type.
    /// </summary>
    private readonly IDictionary<SidePanelsType, SidePanelParams> _panelCollection;
    private readonly SpringLayout _layout;
    /// <summary>
    /// Set only by ShowPanel. It is null until a panel is shown, or after ShowPanel is asked for an
    /// unregistered type. Hide does not clear it.
    /// </summary>
    private IGraphicControl _currentPanel;

    #endregion

    #region .ctor

    public SideToolbar(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
      : base(skinId, renderer, layerFactory) {
      _panelCollection = new Dictionary<SidePanelsType, SidePanelParams>();
      _layout = new SpringLayout();
      Layout = _layout;
    }

    #endregion

    #region Properites

    /// <summary>
    /// After Hide the reference is kept, but hidePanel has already set that panel's width to 0, so
    /// this still reports 0.
    /// </summary>
    public int CurrentPanelWidth {
      get {
        if (_currentPanel == null) {
          return 0;
        }
        return _currentPanel.Width;
      }
    }

    #endregion

    #region ISideToolbar impl

    /// <summary>
    /// Walks every registered panel. The requested one is made visible and sized to its current
    /// width, or to its remembered width if it is collapsed to 0, and every other panel is hidden.
    /// PanelHide fires only for panels that were open, and PanelShow fires once afterwards even for
    /// an unregistered type, in which case every panel ends hidden. Example: a panel added at width
    /// 240 is collapsed to 0 on add, and showing it restores the size (240, Height).
    /// </summary>
    public void ShowPanel(SidePanelsType panelType) {
      _currentPanel = null;
      foreach (var pair in _panelCollection) {
        var panel = pair.Value.Panel;
        if (pair.Key == panelType) {
          panel.IsVisible = true;
          int width = panel.Width;
          if (width == 0) {
            width = pair.Value.PanelWidth;
          }
          panel.Size = new Size(width, Height);
          _currentPanel = panel;
        } else {
          // hide panel
          if (hidePanel(pair.Value)) {
            onPanelHide(pair.Key);
          }
        }
      }

      onPanelShow(panelType);
    }

    /// <summary>
    /// An unregistered type is ignored without error.
    /// </summary>
    public void EnablePanel(SidePanelsType panelType, bool isEnable) {
      SidePanelParams panelParams;
      if (_panelCollection.TryGetValue(panelType, out panelParams)) {
        panelParams.Panel.IsEnabled = isEnable;
      }
    }

    /// <summary>
    /// Does nothing if no PTZ panel is registered; otherwise it passes the flag and text to that
    /// panel as a telemetry panel.
    /// </summary>
    public void ShowPTZBlockingInfo(bool enable, string text) {
      SidePanelParams panelParams;
      if (_panelCollection.TryGetValue(SidePanelsType.PTZPanel, out panelParams)) {
        (panelParams.Panel as ITelemetryPanel).ShowBlockingInfo(enable, text);
      }
    }

    public bool IsPanelAdded(SidePanelsType panelType) {
      return _panelCollection.ContainsKey(panelType);
    }

    /// <summary>
    /// Returns false both for an unregistered type and for a registered but hidden panel;
    /// IsPanelEnabled below follows the same rule.
    /// </summary>
    public bool IsPanelVisible(SidePanelsType panelType) {
      SidePanelParams panelParams;
      return _panelCollection.TryGetValue(panelType, out panelParams) && panelParams.Panel.IsVisible;
    }

    public bool IsPanelEnabled(SidePanelsType panelType) {
      SidePanelParams panelParams;
      return _panelCollection.TryGetValue(panelType, out panelParams) && panelParams.Panel.IsEnabled;
    }

    /// <summary>
    /// Returns false when no panels are registered at all.
    /// </summary>
    public bool IsAnyPanelVisible() {
      if (!_panelCollection.Values.IsNullOrEmpty()) {
        return _panelCollection.Values.Any(v => v.Panel.IsVisible);
      }
      return false;
    }

    /// <summary>
    /// Collapses every panel and raises PanelHide only for those that had non-zero width. It leaves
    /// _currentPanel as it is.
    /// </summary>
    public void Hide() {
      foreach (var pair in _panelCollection) {
        // hide panel
        if (hidePanel(pair.Value)) {
          onPanelHide(pair.Key);
        }
      }
    }

    public event DataEventHandler<SidePanelsType> PanelShow;
    public event DataEventHandler<SidePanelsType> PanelHide;

    /// <summary>
    /// Both raisers go through CallHelper, with this toolbar as the sender and the panel type as
    /// the data.
    /// </summary>
    private void onPanelShow(SidePanelsType panel) {
      CallHelper.Call(this, PanelShow, panel);
    }

    private void onPanelHide(SidePanelsType panel) {
      CallHelper.Call(this, PanelHide, panel);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Null panels and duplicate types are rejected before Controls is touched, so a failed call
    /// leaves the toolbar unchanged. The width recorded here becomes the width ShowPanel restores
    /// the first time, so a panel added with width 0 is shown at width 0.
    /// </summary>
    public void AddPanel(SidePanelsType panelType, IGraphicControl panel) {
      Guard.ArgumentNotNull(panel, nameof(panel));
      if (_panelCollection.ContainsKey(panelType)) {
        Guard.ThrowValueNotSupported(panelType, nameof(panelType), "Cannot add one panel type twice");
      }
      Controls.Add(panel);
      // There is no left constraint: the panel is anchored at the right edge and its width comes
      // from its own Size.
      _layout.SetConstraint(Edge.Top, panel, 0, Edge.Top, this);
      _layout.SetConstraint(Edge.Bottom, panel, 0, Edge.Bottom, this);
      _layout.SetConstraint(Edge.Right, panel, 0, Edge.Right, this);
      
      var panelParams = new SidePanelParams(panel, panel.Width);
      // The entry is registered before the panel is hidden, and AddPanel ignores hidePanel's
      // result, so adding a panel never fires PanelHide.
      _panelCollection.Add(panelType, panelParams);

      // hide panel by default
      hidePanel(panelParams);
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Padding is removed before the content width is chosen and added back to the width
    /// afterwards.
    /// </summary>
    protected override Size GetPreferredSize(Size proposedSize) {
      proposedSize = ApplySizeConstraints(proposedSize);
      var clientSize = proposedSize - Padding.Size;
      // The panels are pinned to the toolbar's own right edge, so the layout would only report the
      // toolbar's current width back: the width is the shown panel's.
      var layoutSize = new Size(CurrentPanelWidth, Height);
      clientSize = layoutSize.IntersectSizes(clientSize);

      // The width follows the shown panel but the height stays the current height, so the
      // preferred size never alters height here.
      var preferredSize = new Size(clientSize.Width + Padding.Horizontal, Height);

      return preferredSize.IntersectSizes(proposedSize);
    }

    #endregion

    #region Private methos

    /// <summary>
    /// Returns true only when the panel was open, that is, had a non-zero width; in that case its
    /// width is remembered before being set to 0. The panel is marked invisible either way, so
    /// calling this on a collapsed panel changes only its visibility and keeps the remembered
    /// width.
    /// </summary>
    private bool hidePanel(SidePanelParams panelParams) {
      bool result = false;
      if (panelParams.Panel.Width != 0) {
        result = true;
        panelParams.PanelWidth = panelParams.Panel.Width;
        panelParams.Panel.Size = new Size(0, Height);
      }
      panelParams.Panel.IsVisible = false;
      return result;
    }

    #endregion
  }
}
