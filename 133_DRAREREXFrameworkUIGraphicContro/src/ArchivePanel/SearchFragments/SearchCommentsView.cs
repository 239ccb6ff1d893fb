using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
  /// <summary>
  /// Implementation of search comments view
  /// </summary>
  public class SearchCommentsView : Widget.Widget, ISearchCommentsView
  {
    #region Constants

    private const int LABEL_HEIGHT = 20;
    private const int TEXTBOX_HEIGHT = 20;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SearchCommentsView"/> class.
    /// </summary>
    /// <param name="labelSkinId">Skin id for label</param>
    /// <param name="factory">The factory.</param>
    /// <param name="renderer">The renderer.</param>
    /// <param name="layerFactory">graphic control layer factory</param>
    public SearchCommentsView(string labelSkinId, IUIControlsFactory factory, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
      : base(renderer, layerFactory)
    {
      Layout = _layout = new SpringLayout();

      _headerLabel = factory.CreateLabel(labelSkinId);
      _headerLabel.IsMultiLine = true;
      _headerLabel.ClippingState = true;
      // Width at this point is whatever the widget starts with; the label's real width comes from
      // the left and right constraints set below.
      _headerLabel.Size = new Size(Width, LABEL_HEIGHT);
      Controls.Add(_headerLabel);

      // These strings are passed to the factory as they stand.
      _textbox = factory.CreateTextbox("{D0355DB5-5ECB-4756-B7A9-0EA66938E001}", "{DF425200-3830-42E6-AC4A-E6DF5A5A46A9}");
      _textbox.Size = new Size(_textbox.Width, TEXTBOX_HEIGHT);
      Controls.Add(_textbox);
      setConstraints();
    }
    #endregion

    #region ISearchCommentsView Members

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>The text.</value>
    public string HeaderText
    {
      get
      {
        return _headerLabel.Text;
      }
      set
      {
        _headerLabel.Text = value;
      }
    }

    /// <summary>
    /// Gets or sets the comments text.
    /// </summary>
    /// <value>The comments text.</value>
    public string CommentsText
    {
      get
      {
        return _textbox.Text;
      }
      set
      {
        _textbox.Text = value;
      }
    }

    /// <summary>
    /// Gets or sets the size of the view.
    /// </summary>
    /// <value>The size of the view.</value>
    public Size ViewSize
    {
      get
      {
        return _viewSize;
      }
      set
      {
        // Only a real change updates Size and raises PrefferedHeightChanged, so setting the same
        // size twice notifies no one.
        if (_viewSize != value)
        {
          _viewSize = value;
          Size = _viewSize;
          onPrefferedHeightChanged();
        }
      }
    }
    #endregion

    #region ISearchCommentsView Members

    /// <summary>
    /// Occurs when [preffered height changed].
    /// </summary>
    public event EventHandler PrefferedHeightChanged;

    /// <summary>
    /// Gets the preffered height.
    /// </summary>
    public int PrefferedHeight
    {
      get
      {
        // The preferred height is simply the last ViewSize height; it does not measure the label
        // or textbox.
        return _viewSize.Height;
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sets the constraints.
    /// </summary>
    private void setConstraints()
    {
      // The label is inset by 11 on the top, left and right; the textbox sits directly below it
      // and takes the same left and right edges, so both share one width.
      _layout.SetConstraint(Edge.Top, _headerLabel, 11, Edge.Top, this);
      _layout.SetConstraint(Edge.Left, _headerLabel, 11, Edge.Left, this);
      _layout.SetConstraint(Edge.Right, _headerLabel, -11, Edge.Right, this);

      _layout.SetConstraint(Edge.Top, _textbox, 0, Edge.Bottom, _headerLabel);
      _layout.SetConstraint(Edge.Left, _textbox, 0, Edge.Left, _headerLabel);
      _layout.SetConstraint(Edge.Right, _textbox, 0, Edge.Right, _headerLabel);
    }

    /// <summary>
    /// Handles prefferedHeight changed events
    /// </summary>
    private void onPrefferedHeightChanged()
    {
      // Copied to a local so a handler removed on another thread between the check and the call
      // cannot cause a null call.
      var handler = PrefferedHeightChanged;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }
    #endregion

    #region Private fields
    private readonly ILabel _headerLabel;
    private readonly ITextbox _textbox;
    private Size _viewSize;
    private readonly SpringLayout _layout;
    #endregion
  }
}
