/*
 * Shows a tooltip as a framed panel with a title, a separator and wrapped body text, built from
 * image boxes and labels placed by a SpringLayout. The constructor creates every child once and
 * pins it with zero-offset constraints, so the frame behaves like a nine-part image: corners
 * pinned to the control's corners, sides stretched between corners and an interior background
 * between the sides. When the skin is applied, image names are copied from Style and the frame
 * pieces are sized to their images. Setting Title or Text measures both labels and resizes the
 * whole control. SetRootPaneSize sets the bound that limits how far text can grow before it wraps.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.ToolTipControl
{
    public class ToolTipControl : Widget.Widget, IToolTipControl
    {
        /// <summary>
        /// Skin ids passed to the factory when the title and body labels are created.
        /// </summary>
        public const string TITLE_LABEL_SKIN_ID = "c2303281-00d1-4bd4-82c1-309e1c25df7a";
        public const string TEXT_LABEL_SKIN_ID = "ecae2ef4-32f5-4036-87be-eb33584ac72f";
        /// <summary>
        /// Fraction of the root pane size allowed for text measurement: 0.5 caps the text area at
        /// half the pane's width and half its height.
        /// </summary>
        private const float WIDTH_CRATOR = 0.5f;
        private const float HEIGHT_CRATOR = 0.5f;

        private readonly IImageBox _separator;
        private readonly ILabel _title;
        private readonly ILabel _text;
        private readonly IImageBox _topLeftCorner;
        private readonly IImageBox _topSide;
        private readonly IImageBox _topRightCorner;
        private readonly IImageBox _rightSide;
        private readonly IImageBox _bottomRightCorner;
        private readonly IImageBox _bottomSide;
        private readonly IImageBox _bottomLeftCorner;
        private readonly IImageBox _leftSide;
        private readonly IImageBox _backgroundInternal;

        /// <summary>
        /// Last size passed to SetRootPaneSize; it starts as SizeF.Empty.
        /// </summary>
        private SizeF _rootPaneSize;
        /// <summary>
        /// Width and height limit passed to text measurement, derived from _rootPaneSize.
        /// </summary>
        private SizeF _maxSize;

        /// <summary>
        /// Children are added in a fixed order: the frame, the interior background, then title,
        /// separator and text, each constrained against the this control or against siblings
        /// created before it.
        /// </summary>
        public ToolTipControl(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            Guard.ArgumentNotNull(renderer, "renderer");

            SpringLayout layout = new SpringLayout();
            Layout = layout;
            _rootPaneSize = SizeF.Empty;

            // Corners take only the edge constraints that pin them to the control's corners; their
            // sizes come from their images in OnSkinApplied.
            _topLeftCorner = controlsFactory.CreateImageBox(string.Empty);            
            layout.SetConstraint(Edge.Left, _topLeftCorner, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Top, _topLeftCorner, 0, Edge.Top, this);             
            Controls.Add(_topLeftCorner);
                        
            _topRightCorner = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Right, _topRightCorner, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _topLeftCorner, 0, Edge.Top, this);
            Controls.Add(_topRightCorner);

            // The top side runs from the left corner's right edge to the right corner's left edge,
            // so it stretches as the control widens.
            _topSide = controlsFactory.CreateImageBox(string.Empty);            
            layout.SetConstraint(Edge.Left, _topSide, 0, Edge.Right, _topLeftCorner);
            layout.SetConstraint(Edge.Right, _topSide, 0, Edge.Left, _topRightCorner);
            layout.SetConstraint(Edge.Top, _topSide, 0, Edge.Top, this);
            Controls.Add(_topSide);

            _bottomRightCorner = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Right, _bottomRightCorner, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Bottom, _bottomRightCorner, 0, Edge.Bottom, this);
            Controls.Add(_bottomRightCorner);

            // Vertical sides run between the top and bottom corners, so they stretch as the
            // control grows taller.
            _rightSide = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Right, _rightSide, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _rightSide, 0, Edge.Bottom, _topRightCorner);
            layout.SetConstraint(Edge.Bottom, _rightSide, 0, Edge.Top, _bottomRightCorner);
            Controls.Add(_rightSide);

            _bottomLeftCorner = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Left, _bottomLeftCorner, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Bottom, _bottomLeftCorner, 0, Edge.Bottom, this);        
            Controls.Add(_bottomLeftCorner);

            _bottomSide = controlsFactory.CreateImageBox(string.Empty);            
            layout.SetConstraint(Edge.Right, _bottomSide, 0, Edge.Left, _bottomRightCorner);
            layout.SetConstraint(Edge.Left, _bottomSide, 0, Edge.Right, _bottomLeftCorner);
            layout.SetConstraint(Edge.Bottom, _bottomSide, 0, Edge.Bottom, this);        
            Controls.Add(_bottomSide);
    
            _leftSide = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Left, _leftSide, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Top, _leftSide, 0, Edge.Bottom, _topLeftCorner);
            layout.SetConstraint(Edge.Bottom, _leftSide, 0, Edge.Top, _bottomLeftCorner);
            Controls.Add(_leftSide);

            // The interior background fills the area bounded by the four sides.
            _backgroundInternal = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Left, _backgroundInternal, 0, Edge.Right, _leftSide);
            layout.SetConstraint(Edge.Right, _backgroundInternal, 0, Edge.Left, _rightSide);
            layout.SetConstraint(Edge.Top, _backgroundInternal, 0, Edge.Bottom, _topSide);
            layout.SetConstraint(Edge.Bottom, _backgroundInternal, 0, Edge.Top, _bottomSide);
            Controls.Add(_backgroundInternal);

            // The title sits at the inner top-left; the separator sits below it and spans the full
            // inner width, and the text sits below the separator.
            _title = controlsFactory.CreateLabel(TITLE_LABEL_SKIN_ID);
            layout.SetConstraint(Edge.Left, _title, 0, Edge.Right, _leftSide);
            layout.SetConstraint(Edge.Top, _title, 0, Edge.Bottom, _topSide);
            Controls.Add(_title);

            _separator = controlsFactory.CreateImageBox(string.Empty);
            layout.SetConstraint(Edge.Left, _separator, 0, Edge.Right, _leftSide);
            layout.SetConstraint(Edge.Right, _separator, 0, Edge.Left, _rightSide);
            layout.SetConstraint(Edge.Top, _separator, 0, Edge.Bottom, _title);
            Controls.Add(_separator);

            _text = controlsFactory.CreateLabel(TEXT_LABEL_SKIN_ID);
            layout.SetConstraint(Edge.Left, _text, 0, Edge.Right, _leftSide);
            layout.SetConstraint(Edge.Top, _text, 0, Edge.Bottom, _separator);
            Controls.Add(_text);

            // Runs only after every constraint has been added.
            ValidateLayout();

            // The tooltip is drawn on the dialog layer given by the factory.
            Layer = controlsFactory.LayerFactory.GetDialogLayer();
        }

        /// <summary>
        /// The getter returns the label's VisibleText, not the raw string that was assigned; the
        /// setter recomputes the control size.
        /// </summary>
        public string Title
        {
            get
            {
                return _title.VisibleText;
            }

            set
            {
                _title.Text = value;
                resize();
            }
        }

        /// <summary>
        /// Must be set before the skin is applied, or no images are assigned to the children.
        /// </summary>
        public IToolTipControlStyle Style
        {
            get;
            set;
        }

        public string Text
        {
            get
            {
                return _text.VisibleText;
            }

            set
            {
                _text.Text = value;
                resize();
            }
        }
        
        /// <summary>
        /// Reassigning Text runs resize through its setter; afterwards _maxSize becomes half the
        /// pane, so a 1920x1080 pane gives 960x540.
        /// </summary>
        public void SetRootPaneSize(SizeF size)
        {
            _rootPaneSize = size;
            Text = _text.VisibleText;
            _maxSize = new SizeF(_rootPaneSize.Width * WIDTH_CRATOR, _rootPaneSize.Height * HEIGHT_CRATOR);
        }

        /// <summary>
        /// Adds Title, Text and a Style entry to the help text from the base class.
        /// </summary>
        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;
                helpText.AddValue("Title", Title);
                helpText.AddValue("Text", Text);
                helpText.AddValue("Style", "[TODO]");
                return helpText;
            }
        }

        /// <summary>
        /// The automation name is the title's visible text.
        /// </summary>
        public override string UIAName
        {
            get
            {
                return Title;
            }
        }

        /// <summary>
        /// Images are assigned before sizing because each frame piece's size comes from its own
        /// image resource; when Style is null, the method returns before base.OnSkinApplied runs.
        /// </summary>
        protected override void OnSkinApplied()
        {
            setImagesToImageBoxes();
            if (Style == null)
            {
                return;
            }
            _separator.Size = ResourceManager.GetResourceSize(_separator.Image);
            _topLeftCorner.Size = ResourceManager.GetResourceSize(_topLeftCorner.Image);
            _topSide.Size = ResourceManager.GetResourceSize(_topSide.Image);
            _topRightCorner.Size = ResourceManager.GetResourceSize(_topRightCorner.Image);
            _rightSide.Size = ResourceManager.GetResourceSize(_rightSide.Image);
            _bottomRightCorner.Size = ResourceManager.GetResourceSize(_bottomRightCorner.Image);
            _bottomSide.Size = ResourceManager.GetResourceSize(_bottomSide.Image);
            _bottomLeftCorner.Size = ResourceManager.GetResourceSize(_bottomLeftCorner.Image);
            _leftSide.Size = ResourceManager.GetResourceSize(_leftSide.Image);
            base.OnSkinApplied();
        }

        /// <summary>
        /// Copies each image name from Style to the matching child; with no Style it only logs an
        /// error.
        /// </summary>
        private void setImagesToImageBoxes() 
        {
            if (Style == null)
            {
                Log.Error("Style is equal to null.");
            }
            else
            {
                _title.BackgroundImage = Style.BackgroundTitleImage;
                _text.BackgroundImage = Style.BackgroundTextImage;
                _separator.Image = Style.SeparatorImage;
                _leftSide.Image = Style.LeftSide;
                _backgroundInternal.Image = Style.BackgroundImageInternal;
                _rightSide.Image = Style.RightSide;
                _topLeftCorner.Image = Style.TopLeftCorner;
                _topSide.Image = Style.TopSide;
                _topRightCorner.Image = Style.TopRightCorner;
                _bottomRightCorner.Image = Style.BottomRightCorner;
                _bottomSide.Image = Style.BottomSide;
                _bottomLeftCorner.Image = Style.BottomLeftCorner;
            }
        }

        /// <summary>
        /// Measures both labels within _maxSize and sets the control size from their sizes plus the
        /// frame thickness. Example: left and right sides of 4 give sideWidth 8; text measured at
        /// 100x30 becomes 108x30 and a 60x15 title becomes 68x15; width = max(68, 108) + 8 = 116;
        /// with a separator of 2 and top and bottom of 5, height = 15 + 30 + 2 + 5 + 5 = 57.
        /// </summary>
        private void resize()
        {
            int sideWidth = _leftSide.Width + _rightSide.Width;

            Size textSize = getTextSize(_text);
            _text.Size = new Size(textSize.Width + sideWidth, textSize.Height);
            
            Size titleSize = getTextSize(_title);
            _title.Size = new Size(titleSize.Width + sideWidth, titleSize.Height);
            // The separator is shown only when the measured text has some height.
            _separator.IsVisible = _text.Height > 0;

            int padding = 0;
            
            int width = Math.Max(_title.Width, _text.Width) + sideWidth;
            // With no text height, the text and separator part adds 2 instead, because padding is
            // 0.
            int height = _title.Height +
                          (_text.Height > 0 ? _text.Height + _separator.Height : 2 - padding) + _topSide.Height +
                          _bottomSide.Height;
            Size = new Size(width, height);
        }
        
        /// <summary>
        /// Measures with word breaking, so text wider than _maxSize wraps onto more lines instead
        /// of widening the result.
        /// </summary>
        private Size getTextSize(ILabel label)
        {
            return TextureManager.MeasureText(
                       label.Text,
                       label.Style.FontParams.Font,
                       global::System.Windows.Forms.TextFormatFlags.WordBreak,
                       _maxSize.ToSize());
        }
    }
}
