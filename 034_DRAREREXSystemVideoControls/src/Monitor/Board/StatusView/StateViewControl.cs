/*
 * Shows one status severity as a coloured icon centred in the widget. Setting Status stores the
 * severity and picks the icon from Style, skin application repeats that choice, and
 * GetRequiredWidth reports the icon's width.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.Framework.UI.Contracts.LayoutManager;


namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class StateViewControl : Widget, IStatusTextViewControl
    {
        private readonly IImageBox _image;
        private readonly SpringLayout _layout;
        private StatusSeverity _status;

        public StateViewControl(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory.LayerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;

            _image = factory.CreateImageBox(string.Empty);
            _image.IsEnabled = false;
            Controls.Add(_image);

            setConstraints();
        }

        public IStatusTextViewControlStyle Style { get; set; }

        public object Status
        {
            get { return _status; }
            set
            {
                // The value must be a boxed StatusSeverity: any other type throws
                // InvalidCastException, and null throws NullReferenceException on unboxing.
                _status = (StatusSeverity)value;
                setStateImage();
            }
        }

        public int GetRequiredWidth()
        {
            return _image.Width;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // The image is recomputed after the skin is applied because setStateImage reads Style
            // at the moment it runs.
            if (Status is StatusSeverity)
            {
                setStateImage();
            }
        }

        private void setStateImage()
        {
            // Without a Style no icon is shown, whatever the severity.
            if (Style != null)
            {
                switch (_status)
                {
                    // Error and Disabled share the red icon, and Disabled differs only by the
                    // reduced alpha set below. A severity not listed here keeps the previous
                    // image.
                    case StatusSeverity.Error:
                    case StatusSeverity.Disabled:
                        _image.Image = Style.RedStatusImage;
                        break;
                    case StatusSeverity.Ok:
                        _image.Image = Style.GreenStatusImage;
                        break;
                    case StatusSeverity.Warning:
                        _image.Image = Style.YellowStatusImage;
                        break;
                }
                // Alpha 128 draws Disabled at about half opacity; every other severity is fully
                // opaque at 255.
                _image.Alpha = (byte)(_status == StatusSeverity.Disabled ? 128 : 255);
            }
            else
            {
                _image.Image = null;
            }
        }

        private void setConstraints()
        {
            _layout.SetConstraint(Edge.CenterX, _image, 0, Edge.CenterX, this);
            _layout.SetConstraint(Edge.CenterY, _image, 0, Edge.CenterY, this);
        }
    }
}
