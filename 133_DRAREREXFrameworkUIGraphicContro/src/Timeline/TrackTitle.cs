/*
 * Shows a track's title as a text label laid out by a SpringLayout over a background image. The
 * image name comes from TrackTitleStyle and depends on IsSelected. The constructor sets a default
 * style before choosing the background and label constraints, since both read it. On skin
 * application the background is chosen again, the widget is sized to that image, and the
 * constraints are reapplied with the current top padding.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Timeline
{
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Timeline.TrackUI;
    using Contracts.LayoutManager;
    using Framework.Utility.CustomUIA;
    using Layouts;
    using Widget;

    public class TrackTitle : Widget, ITrackTitle
    {
        public const string TEXT_LABEL_SKIN = "TrackTitle_TextLabel";

        private readonly Contracts.GraphicControls.Label.ILabel _textLabel;
        private TrackTitleStyle _style;
        private bool _isSelected;
        private readonly SpringLayout _layout;

        public TrackTitle(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer, string text) : base(skinId, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;
            // Must come before setBackgroundImage and setTextLabelConstraint, which read the
            // style.
            Style = new TrackTitleStyle();

            _textLabel = factory.CreateLabel(TEXT_LABEL_SKIN);
            _textLabel.Text = text;

            Controls.Add(_textLabel);

            setBackgroundImage();
            setTextLabelConstraint();
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The background changes only when the value changes, which avoids redundant
                // layout invalidation.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    setBackgroundImage();
                }
            }
        }

        public TrackTitleStyle Style
        {
            get
            {
                return _style;
            }

            // Assigning a style does not refresh the background or constraints. That happens on
            // the next selection change or skin application.
            set
            {
                _style = value;
            }
        }

        public string Text
        {
            get
            {
                return _textLabel.Text;
            }
        }

        protected override void OnSkinApplied()
        {
            setBackgroundImage();

            if (BackgroundImage != null)
            {
                // The widget takes the image's size. Without an image, the size stays as it was.
                Size = ResourceManager.GetResourceSize(BackgroundImage);
            }

            // Reapplied because the skin may change TopTextPadding.
            setTextLabelConstraint();

            base.OnSkinApplied();
        }

        private void setTextLabelConstraint()
        {
            // The label is pinned to the title's bottom edge, and its top sits TopTextPadding
            // below the title's top.
            _layout.SetConstraint(Edge.Bottom, _textLabel, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Top, _textLabel, _style.TopTextPadding, Edge.Top, this);
        }

        private void setBackgroundImage()
        {
            BackgroundImage = IsSelected ? Style.SelectedBackgroundImage : Style.NormalBackgroundImage;
            // A new background can change sizing, so layout is invalidated.
            InvalidateLayout();
        }

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;

                helpText.AddValue("Text", Text);
                helpText.AddValue("IsSelected", IsSelected);

                return helpText;
            }
        }

        public override string UIAName
        {
            get
            {
                // The label text is used as the UI Automation name.
                return Text;
            }
        }
    }
}
