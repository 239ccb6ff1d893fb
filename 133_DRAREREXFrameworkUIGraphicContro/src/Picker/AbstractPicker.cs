/*
 * Builds a horizontal picker out of parts that all read and write one shared ValueContainer, laid
 * out with a SpringLayout. The constructor adds a background image box as the first child, and
 * AddPickerPart places each new part to the right of the last one, with a one-pixel splitter image
 * box between them, then widens the picker. When a skin is applied, the current ButtonsHeight is
 * pushed to every part, and the splitters and background are inset by it. A global mouse-move
 * subscription swaps the background between its hover and normal images, and Dispose removes that
 * subscription.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker
{
    public abstract class AbstractPicker<T> : Widget.Widget
    {
        public const string PICKERPART_SPLITTER_SKIN = "AbstractPicker_SplitterImage_Skin";
        private const int SPLITTER_WIDTH = 1;
        private int _buttonsHeight;

        private readonly ValueContainer<T> _valueContainer;
        private readonly IImageBox _backgroundImageBox;
        private readonly IGlobalEvents _globalEvents;

        protected IGraphicControlsFactory ControlsFactory;

        protected AbstractPicker(T initialValue, string skinId, IGraphicControlRenderer controlRenderer,
            IGraphicControlsFactory controlsFactory) :
                base(skinId, controlRenderer, controlsFactory.LayerFactory)
        {
            // The background is drawn at this alpha while the picker is disabled, until a caller
            // sets another value.
            DisableBackgroundAlpha = 100;
            ControlsFactory = controlsFactory.ArgumentNotNull("controlsFactory");
            _valueContainer = new ValueContainer<T>(initialValue);
            Layout = new SpringLayout();

            _backgroundImageBox = ControlsFactory.CreateImageBox(string.Empty);
            _backgroundImageBox.SkinApplied += backgroundImageBox_SkinApplied;
            Controls.Add(_backgroundImageBox);
            // The service locator returns the global events service, which holds this handler
            // until Dispose unsubscribes it.
            _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }

        protected ValueContainer<T> ValueContainer
        {
            get { return _valueContainer; }
        }

        private SpringLayout springLayout
        {
            get { return (SpringLayout)Layout; }
        }

        public event EventHandler ValueChanged
        {
            add { _valueContainer.ValueChanged += value; }
            remove { _valueContainer.ValueChanged -= value; }
        }

        public T Value
        {
            get { return _valueContainer.Value; }
            set { _valueContainer.Value = value; }
        }

        public CompositeBackgroundImage CompositeBackgroundImageHover { get; set; }
        public CompositeBackgroundImage CompositeBackgroundImageNormal { get; set; }
        public byte DisableBackgroundAlpha { get; set; }

        
        /// <summary>
        /// Setting this does not re-layout anything by itself: only OnSkinApplied calls
        /// processButtonsHeightChange, so a new value takes effect at the next skin application.
        /// </summary>
        public int ButtonsHeight
        {
            get { return _buttonsHeight; }
            set { _buttonsHeight = value; }
        }

        /// <summary>
        /// Each part is given the shared value container, so a value change from any part is seen
        /// by all the others and by ValueChanged subscribers.
        /// </summary>
        public void AddPickerPart(IAbstractPickerPart<T> pickerPart, int width)
        {
            pickerPart.ArgumentNotNull("pickerPart");
            Guard.ArgumentInRangeExclusive(width, "width", 0, int.MaxValue);

            // These defaults are for the first part, which is attached to the picker's own left
            // edge when no other part exists yet.
            IGraphicControl previousControl = this;
            Edge edge = Edge.LEFT;

            // Walking the children in reverse finds the most recently added control other than the
            // background, which is the previous picker part. The loop stops after the first match.
            foreach (var graphicControl in Controls.CreateBufferedIterator().Reverse())
            {
                if (graphicControl != _backgroundImageBox)
                {
                    var imageBoxPart = ControlsFactory.CreateImageBox(PICKERPART_SPLITTER_SKIN);

                    Controls.Add(imageBoxPart);

                    // Set splitter image box constraints.
                    springLayout.SetConstraint(Edge.TOP, imageBoxPart, _buttonsHeight, Edge.TOP, this);
                    // The splitter is inset by the buttons height at the top and bottom, so it
                    // spans only the area between a part's buttons.
                    springLayout.SetConstraint(Edge.BOTTOM, imageBoxPart, -_buttonsHeight, Edge.BOTTOM, this);
                    springLayout.SetConstraint(Edge.LEFT, imageBoxPart, 0, Edge.RIGHT, graphicControl);
                    springLayout.GetConstraints(imageBoxPart).Width = Spring.Constant(SPLITTER_WIDTH);

                    // The new part is then attached to the splitter's right edge instead of to the
                    // picker.
                    previousControl = imageBoxPart;
                    edge = Edge.RIGHT;
                    
                    break;
                }
            }

            // Set part constraints.
            springLayout.SetConstraint(Edge.LEFT, pickerPart, 0, edge, previousControl);
            springLayout.GetConstraints(pickerPart).Width = Spring.Constant(width);
            springLayout.SetConstraint(Edge.BOTTOM, pickerPart, 0, Edge.BOTTOM, this);
            springLayout.SetConstraint(Edge.TOP, pickerPart, 0, Edge.TOP, this);
            
            // Pass common value holding object to the picker part.
            pickerPart.ValueContainer = _valueContainer;
            
            // Add picker part.
            Controls.Add(pickerPart);

            // On every call the width grows by the part width plus SPLITTER_WIDTH. For example, a
            // picker 100 wide that adds a 40-wide part becomes 141 wide.
            Size = new Size(Width + SPLITTER_WIDTH + width, Height);
            InvalidateLayout();
        }

        protected override void OnSkinApplied()
        {
            // The normal image is set before the buttons height is applied, so the background
            // starts in its non-hover state.
            _backgroundImageBox.CompositeBackgroundImage = CompositeBackgroundImageNormal;

            processButtonsHeightChange();

            // The base call comes last, so the constraints set above are already in place when the
            // skin handling in the base class runs.
            base.OnSkinApplied();
        }

        public override void Dispose()
        {
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            base.Dispose();
        }

        protected override void OnEnabledChanged()
        {
            // 0xff draws the background fully opaque while enabled. When disabled,
            // DisableBackgroundAlpha is used instead (100 by default).
            _backgroundImageBox.BackgroundAlpha = IsEnabled ? (byte)0xff : DisableBackgroundAlpha;
            base.OnEnabledChanged();
        }

        void backgroundImageBox_SkinApplied(object sender, EventArgs e)
        {
            _backgroundImageBox.CompositeBackgroundImage = CompositeBackgroundImageNormal;
            // AutoSize is turned off so the spring constraints, and not the image, decide the
            // box's size.
            _backgroundImageBox.AutoSize = false;
        }

        /// <summary>
        /// Parts receive the height directly. Image boxes other than the background are treated as
        /// splitters and given new top and bottom constraints.
        /// </summary>
        private void processButtonsHeightChange()
        {
            foreach (var pickerPart in Controls)
            {
                var abstractPart = pickerPart as IAbstractPickerPart<T>;
                
                if (abstractPart != null)
                {
                    abstractPart.SetButtonsHeight(_buttonsHeight);
                }
                else
                {
                    var imageBox = pickerPart as IImageBox;

                    if (imageBox != null && imageBox != _backgroundImageBox)
                    {
                        springLayout.SetConstraint(Edge.TOP, imageBox, _buttonsHeight, Edge.TOP, this);
                        springLayout.SetConstraint(Edge.BOTTOM, imageBox, -_buttonsHeight, Edge.BOTTOM, this);
                    }
                }
            }

            // The background is taken out of the layout and constrained again to span the picker's
            // full width, inset vertically by _buttonsHeight.
            springLayout.RemoveLayoutControl(_backgroundImageBox);
            springLayout.SetConstraint(Edge.RIGHT, _backgroundImageBox, 0, Edge.RIGHT, this);
            springLayout.SetConstraint(Edge.LEFT, _backgroundImageBox, 0, Edge.LEFT, this);
            springLayout.SetConstraint(Edge.TOP, _backgroundImageBox, _buttonsHeight, Edge.TOP, this);
            springLayout.SetConstraint(Edge.BOTTOM, _backgroundImageBox, -_buttonsHeight, Edge.BOTTOM, this);

            InvalidateLayout();
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // The event location is in root coordinates, so it is converted to this control's
            // client space before the hit test.
            var isMouseOver = ClientRectangle.Contains(this.RootPointToClient(e.Location));
            
            // The hover image is shown only while the pointer is inside and the picker is enabled.
            _backgroundImageBox.CompositeBackgroundImage =
                (isMouseOver && IsEnabled)
                    ? CompositeBackgroundImageHover
                    : CompositeBackgroundImageNormal;
        }
    }
}
