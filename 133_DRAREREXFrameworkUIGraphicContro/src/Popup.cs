using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public partial class Popup : UniversalWidget
    {
        /// <summary>
        /// Set only while the popup is shown; Hide resets it to null.
        /// </summary>
        protected IMouseSupport    Master;
        protected ContentAlignment Alignment;

        readonly IGlobalEvents _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();

        /// <summary> Flag to hide parent popup menus together with this one. </summary>
        public bool HideParents { get; set; } = true;

        public Popup()
        {
            IsVisible = false;
        }

        public override void ValidateLayout()
        {
            base.ValidateLayout();

            // Adds 20 pixels of width for a scroll bar when NeedScrollBarReserve is set.
            Size = PreferredSize + new Size(NeedScrollBarReserve? 20 : 0, 0);
            updateBounds();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            var contentRect = Rectangle.Empty;
            if(Layout != null)
            {
                // With a layout, the content size is the layout bounds grown by the layout margin
                // plus this popup's padding.
                contentRect  = LayoutUtils.InflateRect(Rectangle.Round(Layout.BoundsF), Layout.Margin+Padding);
            }
            else
            {
                foreach(var control in Controls)
                {
                    contentRect = Rectangle.Union(contentRect, control.Bounds);
                }
            }
            return contentRect.Size;
        }

        /// <summary>
        /// Show this popup if it's hidden.
        /// </summary>
        /// <param name="master">[optional] Item that pops up this popup.</param>
        /// <param name="alignment">[optional] How to align this popup with the master control.</param>
        public void ToggleShow(IMouseSupport master = null, ContentAlignment alignment = ContentAlignment.BottomLeft)
        {
            // Does nothing if already visible, if no master is given, or if the master has no root
            // pane.
            if(!IsVisible && master != null)
            {
                Master = master;
                Alignment = alignment;

                var rootPane = master.SearchRootPane();
                if(rootPane != null)
                {
                    rootPane.Controls.Add(this);

                    if(LayerFactory != null)
                    {
                        Layer = LayerFactory.GetDialogLayer();
                    }
                    // Brought to the front so the popup draws above other controls in the root
                    // pane.
                    Parent.Controls.BringToFront(this);

                    InvalidateLayout();

                    IsVisible = true;

                    if(_globalEvents != null)
                    {
                        // Subscribed only while shown, so a click outside can close the popup;
                        // Hide unsubscribes.
                        _globalEvents.GlobalMouseDown += onGlobalMouseDown;
                    }
                }
            }
        }

        /// <summary>
        /// Hide this popup
        /// </summary>
        public virtual void Hide()
        {
            if(_globalEvents != null)
            {
                _globalEvents.GlobalMouseDown -= onGlobalMouseDown;
            }

            if(Parent != null)
            {
                Parent.Controls.Remove(this);
            }

            IsVisible = false;
            Master = null;
        }

        public void HideWithParents()
        {
            // The parent popup must be found before Hide, because Hide clears Master.
            var parentPopup = HideParents? Master.FindAncestor<Popup>(false) : null;
            Hide();
            parentPopup?.HideWithParents();
        }

        protected override UniversalWidget StyleParent => Master as UniversalWidget;

        protected virtual Rectangle MasterBounds
        {
            get
            {
                var masterWidget = Master as IGraphicControl;
                if(masterWidget == null)
                {
                    // A master that is not a graphic control is represented by a 1x1 rectangle at
                    // its client origin.
                    return new Rectangle(Master.ClientPointToParent(Point.Empty), new Size(1,1));
                }
                return masterWidget.Bounds;
            }
        }

        /// <summary>
        /// Alignment names the corner of the master where the popup's top-left corner goes (BottomLeft:
        /// below the master, TopRight: beside it, as submenus open). Where that cuts the popup off, the
        /// other side of the master is tried on each axis, and the best-scoring location wins.
        /// </summary>
        private void updateBounds()
        {
            if(Master == null)
            {
                return;
            }

            // MasterBounds is in the master's parent coordinates; the popup lives in the root pane.
            var master = MasterBounds;
            master.Offset(Master.ClientPointToRoot(Point.Empty) - (Size)Master.ClientPointToParent(Point.Empty));

            int x = isAny(ContentAlignment.TopLeft, ContentAlignment.MiddleLeft, ContentAlignment.BottomLeft) ? master.Left
                : isAny(ContentAlignment.TopRight, ContentAlignment.MiddleRight, ContentAlignment.BottomRight) ? master.Right
                : master.Left + master.Width / 2;
            int y = isAny(ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight) ? master.Top
                : isAny(ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight) ? master.Bottom
                : master.Top + master.Height / 2;
            var desired = new Point(x, y);

            // Below the master the other side is above it, beside it the other side is to its left;
            // a corner on the left or top edge flips to the right or bottom edge instead.
            var xs = new[] {x, x == master.Right ? master.Left - Width : master.Right - Width};
            var ys = new[] {y, y == master.Bottom ? master.Top - Height : master.Bottom - Height};
            var best = xs.SelectMany(left => ys.Select(top => new Point(left, top)))
                .OrderByDescending(location => locationScore(location, desired)).First();
            Bounds = getNewBounds(best);
        }

        private bool isAny(params ContentAlignment[] alignments)
        {
            return alignments.Contains(Alignment);
        }

        /// <summary>
        /// Gets the resulting bounds for this popup, if it is displayed at a certain location
        /// </summary>
        /// <param name="location">Location to use to compute resulting bounds.</param>
        /// <returns> resulting new bounds for this popup, if shown at specified location.</returns>
        private Rectangle getNewBounds(Point location)
        {
            var newBounds = new Rectangle(location, Size);

            var rootPane = Master.SearchRootPane();
            // Bounds are clipped to the root pane, so a location that runs off-screen yields a
            // smaller rectangle.
            return rootPane == null? newBounds : Rectangle.Intersect(newBounds, rootPane.ClientRectangle);
        }

        /// <summary>
        /// This function gives total score for a location. If new bounds of this popup menu require cutting off, total score
        /// will suffer. The total score of an uncut location will be larger than that of a cut one.
        /// </summary>
        /// <param name="location">the location to use to compute location score.</param>
        /// <param name="desiredLocation">Desired position of the popup. In case of a tie (uncut locations all have the same score),
        /// the location that is closest to desired position will have a higher score.</param>
        /// <returns> the "score" for this location.</returns>
        private int locationScore(Point location, Point desiredLocation)
        {
            var newBounds = getNewBounds(location);
            // Visible area dominates by a factor of 1000; distance only breaks ties. For example,
            // an uncut 200x100 popup 30 pixels from the desired point scores 300000 - 30 = 299970.
            return (newBounds.Height + newBounds.Width) * 1000 - Math.Abs(location.X - desiredLocation.X) - Math.Abs(location.Y - desiredLocation.Y);
        }

        /// <summary>
        /// Checks if this popup menu owns a control. The control is owned if it is a descendant of this popup, of its master,
        /// or of a child control of one of this popup's widgets.
        /// </summary>
        /// <param name="control">The control to check</param>
        /// <returns> true if this popup "owns" the control.</returns>
        public virtual bool OwnsControl(IMouseSupport control)
        {
            return control.IsAncestor(this) || control.IsAncestor(Master) || UIAChildControls.OfType<IWidget>().Any(w => w.UIAChildControls.OfType<IMouseSupport>().Any(c => control.IsAncestor(c)));
        }

        void onGlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // A mouse-down on no control, or on one this popup does not own, closes it.
            if(e.ControlWithMouse == null || !OwnsControl(e.ControlWithMouse))
            {
                Hide();
            }
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);
            // Marks mouse events as handled so they do not pass through to controls below the
            // popup.
            e.Trapped = true;
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            base.ProcessMouseMove(e);
            e.Trapped = true;
        }

        public bool NeedScrollBarReserve { get; set; }
    }
}
