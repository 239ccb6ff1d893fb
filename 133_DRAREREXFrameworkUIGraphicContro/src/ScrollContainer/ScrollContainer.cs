/*
 * Scrolls a wide content control horizontally between a left and a right button, using a
 * SpringLayout. The content's left edge is tied to the left button's right edge plus an offset
 * held in _contentSpring, which stays between 0 and innerSpace minus the content width. Pressing a
 * button captures it, sets a direction and turns on animation. Each ProcessPrepareScene call then
 * moves the offset by ANIMATION_STEP, until a mouse-up clears both captures. Button enabled states
 * are recalculated after each step and whenever the container or the content changes size.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.ScrollContainer
{
    public class ScrollContainer : Widget.Widget
    {
        /// <summary>
        /// Pixels the content moves on each frame while a button is held.
        /// </summary>
        private const int ANIMATION_STEP = 10;

        private ISimpleButton _leftButton;
        private ISimpleButton _rightButton;
        private readonly SpringLayout _layout;
        
        private readonly IGraphicControl _content;
        /// <summary>
        /// A horizontal offset that is zero or negative. A value of -50 shifts the content 50
        /// pixels left of the left button's edge.
        /// </summary>
        private readonly ConstantSpring _contentSpring;

        private Direction _direction;

        private enum Direction
        {
            Non,
            Left,
            Right
        }

        public ScrollContainer(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory,
                               ISimpleButton leftScrollButton, ISimpleButton rightScrollButton, IGraphicControl content)
            : base(renderer, layerFactory)
        {
            _content = content.ArgumentNotNull("content");
            // The content is added before the buttons, and _contentSpring and _layout are created
            // before setControlsConstraints, which uses both.
            Controls.Add(_content);
            
            initializeLeftButton(leftScrollButton);
            initializeRightButton(rightScrollButton);

            _contentSpring = new ConstantSpring(0);
            _layout = new SpringLayout();
            Layout = _layout;

            setControlsConstraints();

            // This handler is subscribed last, because setScrollingButtonEnable needs both buttons
            // to exist.
            _content.SizeChanged += content_SizeChanged;
        }

        protected override void ProcessPrepareScene()
        {
            base.ProcessPrepareScene();

            if (_direction != Direction.Non)
            {
                // For example, with innerSpace 200, content width 500, offset -295 and direction
                // Left, the new offset is -305. Since 500 - 305 = 195 < 200, it is clamped to
                // -300.
                int newContentLocation = _contentSpring.GetPreferredValue() + ANIMATION_STEP * getDirectionFactor();

                if (newContentLocation > 0)
                {
                    newContentLocation = 0;
                }

                if (_content.Width + newContentLocation < innerSpace)
                {
                    newContentLocation = innerSpace - _content.Width;
                }

                _contentSpring.SetPreferredValue(newContentLocation);

                setScrollingButtonEnable();

                // The step for this frame has already been applied. Animation stops only once
                // neither button holds capture, which happens after the mouse-up handler runs.
                if (!_leftButton.Capture && !_rightButton.Capture)
                {
                    _direction = Direction.Non;
                    IsAnimationActive = false;
                }

                InvalidateLayout();
            }
        }
        
        private int getDirectionFactor()
        {
            switch (_direction)
            {
                case Direction.Left:
                    return -1;
                case Direction.Right:
                    return 1;
                default:
                    return 0;
            }
        }

        protected override void OnClientSizeChanged()
        {
            setScrollingButtonEnable();

            base.OnClientSizeChanged();
        }
        
        #region Right button

        private void initializeRightButton(ISimpleButton rightScrollButton)
        {
            _rightButton = rightScrollButton.ArgumentNotNull("rightScrollButton");

            Controls.Add(_rightButton);

            _rightButton.SkinApplied += RightButtonSkinApplied;

            _rightButton.MouseDown += RightButtonMouseDown;
            _rightButton.MouseUp += button_MouseUp;
        }

        private void button_MouseUp(object sender, MouseEventArgs e)
        {
            _leftButton.Capture = false;
            _rightButton.Capture = false;
        }

        void RightButtonMouseDown(object sender, MouseEventArgs e)
        {
            // The right button moves the content left (factor -1) to reveal what lies past the
            // right edge.
            _direction = Direction.Left;
            _rightButton.Capture = true;
            IsAnimationActive = true;
        }

        #endregion

        #region Left buttons
        
        private void initializeLeftButton(ISimpleButton leftScrollButton)
        {
            _leftButton = leftScrollButton.ArgumentNotNull("leftScrollButton");
            
            Controls.Add(_leftButton);

            _leftButton.SkinApplied += LeftButtonSkinApplied;

            _leftButton.MouseDown += LeftButtonMouseDown;
            _leftButton.MouseUp += button_MouseUp;
        }

        void LeftButtonMouseDown(object sender, MouseEventArgs e)
        {
            // The left button moves the content right (factor +1), toward an offset of 0.
            _direction = Direction.Right;
            _leftButton.Capture = true;
            IsAnimationActive = true;
        }

        void RightButtonSkinApplied(object sender, global::System.EventArgs e)
        {
            // The button is sized to its normal background image, which changes innerSpace.
            _rightButton.Size = ResourceManager.GetResourceSize(_rightButton.SimpleButtonStyle.NormalBackgroundImage);
        }

        void LeftButtonSkinApplied(object sender, global::System.EventArgs e)
        {
            _leftButton.Size = ResourceManager.GetResourceSize(_leftButton.SimpleButtonStyle.NormalBackgroundImage);
        }

        #endregion

        private int innerSpace
        {
           // The width left for the content between the buttons. It can be negative when the
           // buttons are wider than the client area.
           get { return ClientSize.Width - (_leftButton.Width + _rightButton.Width); }
        }

        #region content

        void content_SizeChanged(object sender, global::System.EventArgs e)
        {
            setScrollingButtonEnable();
        }

        #endregion

        #region layout

        private void setScrollingButtonEnable()
        {
            // Content that fits between the buttons needs no scrolling, so its offset is reset to 0.
            if (_content.Width <= innerSpace)
            {
                _contentSpring.SetPreferredValue(0);
                _leftButton.IsEnabled = false;
                _rightButton.IsEnabled = false;
            }
            else
            {
                // Left scrolling is possible only while the content is shifted left. Right
                // scrolling is possible only while the content's right end lies beyond the visible
                // space.
                _leftButton.IsEnabled = _contentSpring.GetPreferredValue() < 0;
                _rightButton.IsEnabled = _content.Width + _contentSpring.GetPreferredValue() > innerSpace;
            }
        }

        private void setControlsConstraints()
        {
            // Both buttons span the full height and are pinned to opposite sides. The content
            // fills the height and starts after the left button, shifted by the spring offset.
            _layout.SetConstraint(Edge.Left, _leftButton, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, _leftButton, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _leftButton, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Right, _rightButton, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _rightButton, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _rightButton, 0, Edge.Bottom, this);
            
            _layout.SetConstraint(Edge.Left, _content, _contentSpring, Edge.Right, _leftButton);
            _layout.SetConstraint(Edge.Top, _content, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _content, 0, Edge.Bottom, this);

        }

        #endregion
    }
}
