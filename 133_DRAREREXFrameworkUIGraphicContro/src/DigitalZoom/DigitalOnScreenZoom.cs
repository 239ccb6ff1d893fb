/*
 * A vertical zoom slider drawn on the video elements layer: an arrows image forms the track, and
 * two buttons mark the current and default zoom on it. The owner loads the zoom steps with
 * InitZoomSteps and pushes zoom values in through CurrentZoomValue and DefaultZoomValue. Each
 * value is mapped to a spring offset that places its button, and then the visibility and auto-hide
 * state are recomputed. Mouse presses and drags on the track, and clicks on the default and fit
 * buttons, raise request events and do not change the values themselves. ProcessPrepareScene hides
 * the control once the auto-hide deadline passes while it is not hovered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.DigitalZoom
{
    public sealed class DigitalOnScreenZoom : Widget.Widget, IDigitalOnScreenZoom
    {
        public const string DIGITAL_ZOOM_SKIN_ID = "{E9A80668-1A47-4e6c-B0C5-58CC02710FDC}";
        public const string CURRENT_BUTTON_SKIN_ID = "{3F5315BB-1CDD-48D0-B948-109C586A3CC3}";
        public const string DEFAULT_BUTTON_SKIN_ID = "{964DE39E-D920-4631-B28E-9EEBBC238A97}";
        public const string FIT_BUTTON_SKIN_ID = "{74326B8A-D48F-4B2D-B484-776D2A6D5311}";

        /// <summary>
        /// Track length in pixels, used both to place buttons from values and to turn a pointer
        /// position back into a value.
        /// </summary>
        private const int ARROWS_HEIGHT = 115;
        /// <summary>
        /// Milliseconds the control stays visible before auto-hide, counted from the last time the
        /// deadline was restarted.
        /// </summary>
        private const int DIGITAL_ZOOM_SHOW_TIME = 3000;
        
        private readonly SpringLayout _layout;
        /// <summary>
        /// Both springs start at 0 and only affect the layout after arrowsImage_SkinApplied
        /// attaches them to the button top edges.
        /// </summary>
        private readonly ConstantSpring _springDefault;
        private readonly ConstantSpring _springCurrent;

        private readonly IImageBox _arrowsImage;
        private readonly ISimpleButton _buttonDefault;
        private readonly IToggleButton _buttonCurrent;
        private readonly IToggleButton _buttonFit;

        /// <summary>
        /// Stays null until InitZoomSteps is called; the step lookups and the mouse mapping index
        /// into it without a null check.
        /// </summary>
        private List<float> _steps;
        /// <summary>
        /// DateTime.MinValue means no auto-hide deadline is pending.
        /// </summary>
        private DateTime _digitalZoomDisappearanceTime;
        private float _currentZoomValue;
        private float _defaultZoomValue;
        private bool _isDigitalZoomAvailable;
        private bool _isEditMode;
        private bool _isAutoFitEnabled;
        private bool _isHovered;

        public DigitalOnScreenZoom( IUIControlsFactory factory, Contracts.GraphicControls.IGraphicControlRenderer renderer )
            : base( string.Empty, renderer, factory.LayerFactory )
        {
            Layer = factory.LayerFactory.GetVideoElementsLayer();
            BackgroundAlpha = 0; 

            _arrowsImage = factory.CreateImageBox( DIGITAL_ZOOM_SKIN_ID );
            _arrowsImage.Layer = Layer;
            _arrowsImage.IsEnabled = false;
            _arrowsImage.SkinApplied += arrowsImage_SkinApplied;
            Controls.Add( _arrowsImage );

            _buttonCurrent = factory.CreateSimpleToggleButton( CURRENT_BUTTON_SKIN_ID );
            _buttonCurrent.Layer = Layer;
            _buttonCurrent.IsToggleOn = false;
            _buttonCurrent.AutoSize = true;
            // The current-value marker is disabled, so it only shows the position, and its toggle
            // state mirrors IsHovered.
            _buttonCurrent.IsEnabled = false;
            Controls.Add( _buttonCurrent );

            _buttonDefault = factory.CreateSimpleButton( DEFAULT_BUTTON_SKIN_ID );
            _buttonDefault.Layer = Layer;
            // The default button's press is handled by buttonCurrent_MouseDown, which raises a fit
            // request or a default-zoom request depending on edit mode.
            _buttonDefault.MouseDown += buttonCurrent_MouseDown;
            _buttonDefault.IsVisible = false;
            Controls.Add( _buttonDefault );

            _buttonFit = factory.CreateSimpleToggleButton( FIT_BUTTON_SKIN_ID );
            _buttonFit.AutoSize = true;
            _buttonFit.IsVisible = false;
            _buttonFit.ToolTipInfo.Title = StringResources.DigitalZoom_FitSize_ToolTip;
            _buttonFit.Click += buttonFit_Click;
            Controls.Add( _buttonFit );

            _layout = new SpringLayout();
            Layout = _layout;
            _springDefault = new ConstantSpring( 0 );
            _springCurrent = new ConstantSpring( 0 );

            IsFocusable = true;
            _isDigitalZoomAvailable = true;
            // Both values start at 1, which isNoZoomNow treats as no zoom.
            _currentZoomValue = _defaultZoomValue = 1;
        }

        public bool IsAutoFitEnabled
        {
            get { return _isAutoFitEnabled; }
            set
            {
                _isAutoFitEnabled = value;
                updateVisibilityOfDefaultZoomButton();
            }
        }

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                _isEditMode = value;
                updateVisibilityOfDefaultZoomButton();
            }
        }
        
        /// <summary>
        /// Returns the step just below the step nearest to currentZoom, and stays at the first step
        /// at the low end. For example, with steps {1, 2, 4} and 2.9, the nearest step is 2
        /// (distance 0.9 against 1.1), so this returns 1. At least one step must be loaded.
        /// </summary>
        public float GetPreviousZoomStep( float currentZoom )
        {
            int nearestStep = getNearestStep( currentZoom );
            if( nearestStep > 0 )
            {
                return _steps[nearestStep - 1];
            }
            return _steps[0];
        }

        /// <summary>
        /// Mirror of GetPreviousZoomStep: with steps {1, 2, 4} and 2.9 it returns 4, and at the top
        /// it keeps returning the last step.
        /// </summary>
        public float GetNextZoomStep( float currentZoom )
        {
            int nearestStep = getNearestStep( currentZoom );
            if( nearestStep < _steps.Count - 1 )
            {
                return _steps[nearestStep + 1];
            }
            return _steps[_steps.Count - 1];
        }

        /// <summary>
        /// Linear scan. The strict less-than keeps the lower index on ties, and an empty list gives
        /// 0.
        /// </summary>
        private int getNearestStep( float zoomValue )
        {
            int nearestStepIndex = 0;
            float nearestStepDistance = int.MaxValue;

            for( int i = 0; i < _steps.Count; i++ )
            {
                float distance = Math.Abs( _steps[i] - zoomValue );

                if( distance < nearestStepDistance )
                {
                    nearestStepDistance = distance;
                    nearestStepIndex = i;
                }
            }

            return nearestStepIndex;
        }

        public bool IsDigitalZoomAvailable
        {
            get { return _isDigitalZoomAvailable; }
            set
            {
                _isDigitalZoomAvailable = value;
                updateDigitalZoomVisibility();
            }
        }

        /// <summary>
        /// If the control is unavailable it is hidden. If the zoom is neither 1 nor the default, it
        /// is shown and the deadline is cleared. Otherwise the auto-hide countdown restarts, which
        /// only sets a deadline if the control is already visible.
        /// </summary>
        private void updateDigitalZoomVisibility()
        {
            if( !_isDigitalZoomAvailable )
            {
                IsVisible = false;
            }
            else if( !isNoZoomNow() && !isDefaultZoomNow() )
            {
                IsVisible = true;
                startDigitalZoomDisappearance( false );
            }
            else
            {
                startDigitalZoomDisappearance( true );
            }
        }

        private void startDigitalZoomDisappearance( bool start )
        {
            // Sets a deadline only when the control is visible and start is true; in every other
            // case it clears the deadline and turns animation off.
            _digitalZoomDisappearanceTime = IsVisible && start ? DateTime.Now.AddMilliseconds( DIGITAL_ZOOM_SHOW_TIME ) : DateTime.MinValue;
            IsAnimationActive = IsVisible && start;
        }

        protected override void ProcessPrepareScene()
        {
            // The countdown runs only while a deadline exists, the control is visible and the
            // pointer is not over it.
            if( _digitalZoomDisappearanceTime != DateTime.MinValue && IsVisible && !IsHovered )
            {
                if( DateTime.Now > _digitalZoomDisappearanceTime )
                {
                    IsVisible = false;
                }
            }
            else
            {
                // While hovered, or with no deadline, the deadline is pushed forward again each
                // time, so the control stays up for the full show time after the pointer leaves.
                startDigitalZoomDisappearance( true );
            }
        }

        public event DataEventHandler<float> ZoomChangeRequested;

        /// <summary>
        /// Only raises the request; CurrentZoomValue changes only if a handler sets it back.
        /// </summary>
        private void onZoomChanged( float newZoomValue )
        {
            CallHelper.Call( ZoomChangeRequested, this, newZoomValue );
        }

        public event EventHandler DefaultZoomRequested;

        private void onZoomDefault()
        {
            CallHelper.Call( DefaultZoomRequested, this );
        }
        
        public event EventHandler FitRequested;

        private void onAutoFitRequested()
        {
            CallHelper.Call( FitRequested, this );
        }

        private void buttonFit_Click( object o, EventArgs e )
        {
            onAutoFitRequested();
        }

        private bool isNoZoomNow()
        {
            return MathHelper.FloatEqual( CurrentZoomValue, 1.0f, 2 );
        }

        private bool isDefaultZoomNow()
        {
            return MathHelper.FloatEqual( CurrentZoomValue, DefaultZoomValue, 1 );
        }

        public bool IsHovered
        {
            get { return _isHovered; }
            set
            {
                // The early return skips redundant toggle and visibility updates when mouse enter
                // or leave repeats a state.
                if( _isHovered == value )
                {
                    return;
                }
                _isHovered = value;
                _buttonCurrent.IsToggleOn = value;
                updateVisibilityOfDefaultZoomButton();
            }
        }
        
        private void updateVisibilityOfDefaultZoomButton()
        {
            // In edit mode the default button shows whenever auto-fit is off. Outside edit mode it
            // shows only while hovered and when the zoom differs from the default. The fit button
            // is shown only in edit mode, and its toggle reflects auto-fit there and "zoom is at
            // default" otherwise.
            _buttonDefault.IsVisible = ( _isEditMode ? !_isAutoFitEnabled : !isDefaultZoomNow() ) && ( _isEditMode || IsHovered );
            _buttonFit.IsToggleOn = _isEditMode ? _isAutoFitEnabled : isDefaultZoomNow();
            _buttonFit.IsVisible = _isEditMode;
        }

        public float DefaultZoomValue
        {
            get { return _defaultZoomValue; }
            set
            {
                _defaultZoomValue = value;
                setValuePosition( _defaultZoomValue, _springDefault, _buttonDefault );
            }
        }

        public float CurrentZoomValue
        {
            get { return _currentZoomValue; }
            set
            {
                _currentZoomValue = value;
                setValuePosition( _currentZoomValue, _springCurrent, _buttonCurrent );
            }
        }

        private void setValuePosition( float zoomValue, ConstantSpring spring, Contracts.GraphicControls.Button.ISimpleButton button )
        {
            // Positioning is skipped until steps are loaded, and when the last step is exactly
            // 1.0; the visibility updates below still run.
            if( _steps != null && _steps.Count > 0 && _steps[_steps.Count - 1] != 1.0f )
            {
                // The value is normalized across the step range. For example, with steps 0.5 to 4
                // and zoom 2: (2 - 0.5) / 3.5 rounds to 0.43, and a 15 px button gives an offset
                // of -(115 - 15) * 0.43 = -43.
                float position = (float)Math.Round( ( zoomValue - _steps[0] ) / ( _steps[_steps.Count - 1] - _steps[0] ), 2 );
                int valuePosition = (int)( -( ARROWS_HEIGHT - button.Height ) * position );
                spring.SetPreferredValue( valuePosition );
                InvalidateLayout();
            }
            updateDigitalZoomVisibility();
            updateVisibilityOfDefaultZoomButton();
        }

        public void InitZoomSteps( IEnumerable<float> steps )
        {
            // The list is copied, so later changes to the caller's sequence have no effect here.
            _steps = new List<float>( steps );
        }

        public override void ProcessMouseMove( ChainedMouseEventArgs e )
        {
            // Marks each mouse event as trapped before the base class sees it. A drag with the
            // left button held keeps updating the requested zoom.
            e.Trapped = true;
            base.ProcessMouseMove( e );
            if( e.Button == global::System.Windows.Forms.MouseButtons.Left )
            {
                updateZoomValueByMousePosition( e );
            }
        }

        public override void ProcessMouseUp( ChainedMouseEventArgs e )
        {
            e.Trapped = true;
            base.ProcessMouseUp( e );
            // Capture is set on mouse down and cleared here, bracketing the drag. Hover is dropped
            // only if the pointer is released outside the track image.
            Capture = false;
            if( !_arrowsImage.Bounds.Contains( e.Location ) )
            {
                IsHovered = false;
            }
        }

        public override void ProcessMouseDown( ChainedMouseEventArgs e )
        {
            e.Trapped = true;
            base.ProcessMouseDown( e );
            Capture = true;
            updateZoomValueByMousePosition( e );
        }

        private void buttonCurrent_MouseDown( object sender, EventArgs e )
        {
            if( _isEditMode )
            {
                onAutoFitRequested();
            }
            else
            {
                onZoomDefault();
            }
        }

        private void updateZoomValueByMousePosition( ChainedMouseEventArgs e )
        {
            // The pointer's Y in track coordinates is centred on the button and inverted, then
            // clamped to 0..1, so the top of the track means the largest step. For example, with a
            // 15 px button and Y = 50: (115 - 50 - 7) / 100 = 0.58, which maps to 1 + 3 * 0.58 =
            // 2.74 for steps 1 to 4. Height / 2 is integer division when Height is an int.
            float position = Math.Max( 0, Math.Min( 1, ( ARROWS_HEIGHT - _arrowsImage.ParentPointToClient( e.Location ).Y - _buttonCurrent.Height / 2 ) / (float)( ARROWS_HEIGHT - _buttonCurrent.Height ) ) );
            onZoomChanged( _steps[0] + ( _steps[_steps.Count - 1] - _steps[0] ) * position );
        }

        public override void ProcessMouseEnter()
        {
            base.ProcessMouseEnter();
            IsHovered = true;
        }

        public override void ProcessMouseLeave()
        {
            base.ProcessMouseLeave();
            IsHovered = false;
        }

        private void arrowsImage_SkinApplied( object sender, EventArgs e )
        {
            // The control's size is taken from the skin image, plus an extra 23 px of height.
            Size = ResourceManager.GetResourceSize( _arrowsImage.Image ) + new Size( 0, 23 );

            _layout.SetConstraint( Edge.Left, _arrowsImage, 0, Edge.Left, this );
            _layout.SetConstraint( Edge.Right, _arrowsImage, 0, Edge.Right, this );

            // Each value button runs from its spring offset below the top of the arrows image down
            // to the image's bottom, so setValuePosition moves it by updating the spring.
            _layout.SetConstraint( Edge.Top, _buttonDefault, _springDefault, Edge.Top, _arrowsImage );
            _layout.SetConstraint( Edge.Bottom, _buttonDefault, 0, Edge.Bottom, _arrowsImage );

            _layout.SetConstraint( Edge.Top, _buttonCurrent, _springCurrent, Edge.Top, _arrowsImage );
            _layout.SetConstraint( Edge.Bottom, _buttonCurrent, 0, Edge.Bottom, _arrowsImage );

            _layout.SetConstraint( Edge.Left, _buttonFit, 0, Edge.Top, _arrowsImage );
            _layout.SetConstraint( Edge.Right, _buttonFit, 0, Edge.Right, _arrowsImage );
        }
    }
}
