/*
 * A draggable comment panel with a title label, a text label, and either a close button (closable
 * views) or a hide toggle (other views). The hide toggle hides the text and the optional
 * primitive, then raises HideRequested. Collapse and Expand are called from outside and change the
 * title and size. SetAlpha sets the background alpha, capped while the toggle is on, and passes
 * alpha values on to the primitive. A mouse drag moves the view inside its parent and moves the
 * primitive with it. Style must be set before the skin is applied and before Collapse or the width
 * methods are used. The view disposes its primitive.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using ChainedMouseEventArgs=DRAREREX.Framework.Utility.ChainedMouseEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    public class CommentView : Widget.Widget, ICommentView
    {
        #region Constants
        public const string TITLE_SKIN_ID = "{8C7DC31E-37E8-428B-8218-E08462490D3B}";
        public const string TEXT_SKIN_ID = "{D4D4C13F-58EE-4ECA-A344-8A85CAC0A472}";
        public const string HIDE_BUTTON_SKIN_ID = "{0F182B5C-2108-4550-8149-93607C0560D6}";

        /// <summary>
        /// Ceiling for the background alpha while the hide toggle is on. For example, a view alpha
        /// of 200 becomes 40, and 20 stays 20.
        /// </summary>
        private const byte HIDDEN_COMMENT_ALPHA = 40;
        #endregion

        private readonly IGraphicControlsFactory _factory;

        private ILabel _titleLabel;
        private ILabel _textLabel;
        
        private ISimpleButton _closeButton;
        private IToggleButton _hideButton;
        private readonly SpringLayout _layout;

        private readonly bool _isClosable;
        private bool _allowHide;
        private readonly string _title;
        /// <summary>
        /// Last view alpha passed to SetAlpha. It is kept so Collapse and Expand can apply it again
        /// with or without the cap.
        /// </summary>
        private byte _currentAlpha;
        /// <summary>
        /// Drag anchors taken on mouse down: the view's Location, and the pointer position in
        /// parent coordinates.
        /// </summary>
        private Point _mouseDownLocation;
        private Point _mouseDownPosition;

        public event DataEventHandler<bool> HideRequested;
        public event EventHandler CloseRequested;

        public ICommentPrimitive Primitive { get; private set; }

        public ICommentViewStyle Style { get; set; }

        public CommentView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory, string title, string text, ICommentPrimitive primitive, bool isClosable) : base(skinId, renderer, factory.LayerFactory)
        {
            _isClosable = isClosable;
            _factory = Guard.ArgumentNotNull(factory, "factory");

            _layout = new SpringLayout();
            Layout = _layout;
            _title = title;
            // At this point _hideButton is still null, so the setter's visibility update does
            // nothing. createControls runs the update again once the button exists.
            AllowHide = true;
            
            createControls(title, text);
            // The primitive is optional. When it is null, every later use of the primitive is
            // skipped by a null check.
            if (primitive != null)
            {
                Primitive = primitive;
                Primitive.IsVisible = true;                
            }            
            
            _currentAlpha = 0;            
        }

        public override void Dispose()
        {
            // The view owns the primitive and disposes it together with itself.
            if (Primitive != null)
            {
                Primitive.Dispose();
            }            

            base.Dispose();
        }

        #region ICommentView Members

        public bool IsCollapsed
        {
            // Follows the hide toggle's state, not whether Collapse has been called.
            get { return _hideButton.IsToggleOn; }
        }

        /// <summary>
        /// The hide button is visible only when AllowHide is true and the view is not closable.
        /// </summary>
        public bool AllowHide
        {
            get
            {
                return _allowHide;
            }
            set
            {
                _allowHide = value;

                updateHideButtonVisible();
            }
        }
        public void SetAlpha(byte viewAlpha, byte primitiveAlpha, bool primitiveHighlighting)
        {
            _currentAlpha = viewAlpha;            
            // Goes through applyAplhaForComment so the collapsed cap still applies.
            applyAplhaForComment();
            if (Primitive != null)
            {
                Primitive.Alpha = primitiveAlpha;
                Primitive.Highlighting = primitiveHighlighting;
            }
            
        }

        /// <summary>
        /// Shows the text label's visible text as the title and shrinks the view to
        /// Style.HiddenHeight. It does not change the toggle, and it fails if Style is null.
        /// </summary>
        public void Collapse()
        {
            _titleLabel.Text = _textLabel.VisibleText;
            Size = new Size(calculateCollapsedTitleWidth(), Style.HiddenHeight);
            applyAplhaForComment();            
        }

        /// <summary>
        /// Restores the original title but leaves Size unchanged, so the caller has to resize the
        /// view.
        /// </summary>
        public void Expand()
        {
            _titleLabel.Text = _title;
            
            applyAplhaForComment();
        }

        /// <summary>
        /// Example: LeftOffset 10, SideButtonOffset 5, DeafultWidth 100, a title that needs 80, and
        /// a hide button 16 wide give 10+5+100+16 = 131. The hide button's width is used even on
        /// closable views.
        /// </summary>
        public int GetMinWidthForTitle()
        {
            int titleWidth = Math.Max(Style.DeafultWidth, _titleLabel.GetRequiredWidth(_title));
            return Style.LeftOffset + Style.SideButtonOffset + titleWidth + _hideButton.Width;
        }

        /// <summary>
        /// Measures with the text label's font and format without changing the label.
        /// </summary>
        public Size GetCommentTextPreferredSize(string text)
        {
            return TextureManager.MeasureText(text, _textLabel.Style.FontParams.Font, _textLabel.Style.TextFormat);
        }
        #endregion

        protected override void OnSkinApplied()
        {
            // Constraints depend on Style and the skinned children, so they are set here rather
            // than in the constructor.
            setConstraints();
            
            base.OnSkinApplied();
        }

        #region Mouse events

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            if (Capture)
            {
                // Offsets are measured in parent coordinates because the client origin moves with
                // the view during the drag. Example: press at (300,200) with Location (250,180),
                // move to (320,190): offset (20,-10) gives (270,170) before clamping.
                int offsetX = ClientPointToParent(e.Location).X - _mouseDownPosition.X;
                int offsetY = ClientPointToParent(e.Location).Y - _mouseDownPosition.Y;
                // Keeps the panel inside the parent. E.g. parent width 800, width 200 gives X in
                // 0..600. If the panel is wider than the parent, Min wins and X can go negative.
                Location = new Point(Math.Min(Math.Max(0, _mouseDownLocation.X + offsetX), 
                    Parent.Size.Width - Size.Width),Math.Min(Math.Max(0, _mouseDownLocation.Y + offsetY), 
                    Parent.Size.Height - Size.Height));
               
                if (Primitive != null)
                {
                    
                    // Keeps the primitive's elements aligned with the view's new bounds.
                    Primitive.UpdateElementsLocations(Bounds);
                }
            }
            // Every move, press and release is marked trapped, whether or not a drag is in
            // progress.
            e.Trapped = true;
            base.ProcessMouseMove(e);
            
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {

            _mouseDownPosition = ClientPointToParent(e.Location);
            _mouseDownLocation = Location;
            // Capture stays on until mouse up, and while it is on every move changes Location.
            Capture = true;
            e.Trapped = true;
            base.ProcessMouseDown(e);
        }


        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            // Ends the drag, so later moves leave Location alone.
            Capture = false;
            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        #endregion

        #region Private methods

        private void createControls(string title, string text)
        {
            _titleLabel = _factory.CreateLabel(TITLE_SKIN_ID, true);
            _titleLabel.Text = title;
            Controls.Add(_titleLabel);

            _textLabel = _factory.CreateLabel(TEXT_SKIN_ID, true);
            _textLabel.Text = text;
            Controls.Add(_textLabel);

            // Only closable views show the close button, and only non-closable views can show the
            // hide button, so at most one of the two is visible.
            _closeButton = _factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            _closeButton.IsVisible = _isClosable;
            _closeButton.Click += closeButton_Click;
            Controls.Add(_closeButton);

            _hideButton = _factory.CreateSimpleToggleButton(HIDE_BUTTON_SKIN_ID);
            // Each time the hide button's skin is applied, its size is reset to its toggle image
            // size.
            _hideButton.SkinApplied += hideButton_SkinApplied;
            _hideButton.Click += hideButton_Click;
            updateHideButtonVisible();
            Controls.Add(_hideButton);
        }

        private void updateHideButtonVisible()
        {
            if (_hideButton != null)
            {
                _hideButton.IsVisible = (!_isClosable && AllowHide);
            }
        }

        private void applyAplhaForComment()
        {
            // The cap depends on the toggle's state, not on whether Collapse was called.
            byte alpha = IsCollapsed ? Math.Min(_currentAlpha, HIDDEN_COMMENT_ALPHA) : _currentAlpha;
            BackgroundAlpha = alpha;
        }

        private int calculateCollapsedTitleWidth()
        {
            int titleWidth = Style.DeafultWidth;
            // Titles under five visible characters use DeafultWidth. Longer ones are measured as their
            // first five visible characters plus "...".
            if (_titleLabel.VisibleText.Length >= 5)
            {
                titleWidth = _titleLabel.GetRequiredWidth(_titleLabel.VisibleText.Substring(0, 5) + "...");
            }
            // Uses the same sum as GetMinWidthForTitle. Here VisibleText is the text copied in by
            // Collapse, so "Meeting notes" is measured as "Meeti...".
            return Style.LeftOffset + Style.SideButtonOffset + titleWidth + _hideButton.Width;
        }
        #endregion

        #region Event handling

        private void hideButton_SkinApplied(object sender, EventArgs e)
        {
            _hideButton.Size = _hideButton.ToggleImageSize;
        }

        private void hideButton_Click(object sender, EventArgs e)
        {
            // With the toggle on, the primitive and the text label are hidden; with it off, both
            // are shown. Resizing is left to HideRequested listeners.
            if (Primitive != null)
            {
                Primitive.IsVisible = !_hideButton.IsToggleOn;
            }
            _textLabel.IsVisible = !_hideButton.IsToggleOn;
            
            onHideRequested();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            onCloseRequested();
        }


        #endregion

        #region Layout methods

        private void setConstraints()
        {
            // When Style is null, no constraints are set, and a Style assigned later takes effect
            // only on the next skin application.
            if (Style == null) return;

            _layout.SetConstraint(Edge.Left, _titleLabel, Style.LeftOffset, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _titleLabel, Style.TopTitleOffset, Edge.Top, this);
            // The title's bottom sits on the same line as the text label's top, so the title fills
            // the band from TopTitleOffset to TopTextOffset.
            _layout.SetConstraint(Edge.Bottom, _titleLabel, Style.TopTextOffset, Edge.Top, this);

            _layout.SetConstraint(Edge.Left, _textLabel, Style.LeftOffset, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _textLabel, -Style.LeftOffset, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _textLabel, Style.TopTextOffset, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _textLabel, 0, Edge.Bottom, this);

            // Only the button that can be visible is constrained, and the title's right edge stops
            // at that button's left edge.
            IGraphicControl control = (_isClosable) ? _closeButton : _hideButton;
            _layout.SetConstraint(Edge.Right, control, -Style.SideButtonOffset, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, control, Style.SideButtonOffset, Edge.Top, this);

            _layout.SetConstraint(Edge.Right, _titleLabel, 0, Edge.Left,control);
        }

        #endregion

        #region Event invocation methods

        private void onHideRequested()
        {
            // The payload is the toggle state, so true means the text and the primitive were just
            // hidden.
            CallHelper.Call(HideRequested, this, _hideButton.IsToggleOn);
        }

        private void onCloseRequested()
        {
            CallHelper.Call(CloseRequested, this);
        }
    
        #endregion
    }
}
