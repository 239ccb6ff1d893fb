/*
 * Holds a notification label and a time compressor play control in the same area and shows only
 * one of them at a time. Both children are stretched by a SpringLayout to the widget's top and
 * bottom, the label inset by two pixels on each side. The widget is placed on the layer from
 * GetVideoElementsLayer. SetPlayControlAvailable switches between the two children.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    #region Using Directives

    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Layouts;

    #endregion Using Directives

    public sealed class TimeCompressorView : Widget, ITimeCompressorView
    {
        #region Constants

        public const string PLAY_CONTROL_BUTTON_SKIN = "{161C1BA3-53CE-4370-BB37-A22F39EE815F}";
        public const string NOTIFICATION_LABEL_SKIN_ID = "{BF65571D-31FF-4F33-8EA3-D3F77520E941}";

        /// <summary>
        /// Despite its name, this constant is used as the left and right inset of the notification
        /// label.
        /// </summary>
        private const int NOTIFICATION_LABEL_VERTICAL_PADDING_PIXELS = 2;
        
        #endregion

        #region Private Fields

        private readonly ILabel _timeCompressorNotificationLabel;
        private readonly ITimeCompressorPlayControl _timeCompressorPlayControl;
        private readonly SpringLayout _layout;

        #endregion Private Fields

        #region Construct and Associated Functions

        public TimeCompressorView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer,factory.LayerFactory)
        {
            _timeCompressorNotificationLabel = factory.CreateLabel(NOTIFICATION_LABEL_SKIN_ID);
            Controls.Add(_timeCompressorNotificationLabel);

            // The play control comes from the factory's CreateTimeCompressorPlayControl, so its
            // concrete type and children are decided there.
            _timeCompressorPlayControl = createTimeCompressorPlayControl(PLAY_CONTROL_BUTTON_SKIN, factory);
            Controls.Add(_timeCompressorPlayControl);

            // The layout is created after both children are added, and setConstraints runs last
            // because it needs the layout and both controls to exist.
            _layout = new SpringLayout();
            Layout = _layout;
            Layer = LayerFactory.GetVideoElementsLayer();
            setConstraints();
        }

        #endregion Construct and Associated Functions

        #region Class API


        public ITimeCompressorPlayControl PlayControl
        {
            get 
            {
                return _timeCompressorPlayControl;
            }
        }
    
        /// <summary>
        /// The getter returns the label's VisibleText while the setter writes Text, so the value
        /// read back is not necessarily the string that was assigned.
        /// </summary>
        public string Notification
        {
            get
            {
                return _timeCompressorNotificationLabel.VisibleText;
            }
            set
            {
                _timeCompressorNotificationLabel.Text = value;
            }
        }

        public void SetPlayControlAvailable(bool isAvailable)
        {
            // Passing true shows the play control and hides the notification; false does the
            // reverse.
            setControlsVisibility(isAvailable);
        }
 
        #endregion Class API

        #region Private Impl.
        
        private void setConstraints()
        {
            _layout.DiscardConstraints();

            _layout.SetConstraint(Edge.TOP, _timeCompressorNotificationLabel, Edge.TOP, this);
            _layout.SetConstraint(Edge.BOTTOM, _timeCompressorNotificationLabel, Edge.BOTTOM, this);
            // The right edge is offset by -2 and the left edge by +2, which leaves a two-pixel gap
            // inside each side of the widget.
            _layout.SetConstraint(Edge.RIGHT, _timeCompressorNotificationLabel, -NOTIFICATION_LABEL_VERTICAL_PADDING_PIXELS, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.LEFT, _timeCompressorNotificationLabel, NOTIFICATION_LABEL_VERTICAL_PADDING_PIXELS, Edge.LEFT, this);

            // The play control fills the whole widget with no inset, over the same area as the
            // label; visibility decides which one is seen.
            _layout.SetConstraint(Edge.TOP, _timeCompressorPlayControl, Edge.TOP, this);
            _layout.SetConstraint(Edge.BOTTOM, _timeCompressorPlayControl, Edge.BOTTOM, this);
            _layout.SetConstraint(Edge.RIGHT, _timeCompressorPlayControl, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.LEFT, _timeCompressorPlayControl, Edge.LEFT, this);
        }

        private ITimeCompressorPlayControl createTimeCompressorPlayControl(string skinId, IGraphicControlsFactory factory)
        {
            return factory.CreateTimeCompressorPlayControl(skinId);
        }

        private void setControlsVisibility(bool isPlayControlVisible)
        {
            // The two visibility flags are always set as opposites, so exactly one child is
            // visible after this call.
            _timeCompressorNotificationLabel.IsVisible = !isPlayControlVisible;
            _timeCompressorPlayControl.IsVisible = isPlayControlVisible;
        }

        #endregion Private Impl.
    }
}
