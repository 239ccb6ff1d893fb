/*
 * Composite widget made of a draggable point control that fills it and a delete button pinned to
 * its bottom-left corner, both created from the factory by skin id. Pressing the point disables
 * the widget, starts drag-and-drop carrying Guid and raises DragStart; a cancel or completion
 * re-enables it and raises DragFinish. The delete button is shown only while IsEditable holds and
 * a drag is running or the mouse is over the widget or the button. Clicking it raises
 * RequestToRemove rather than removing anything itself.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.ImmersionModeVideoPoint
{
    public class ImmersionModeVideoPoint : Widget.Widget, IImmersionModeVideoPoint
    {
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IGraphicControlRenderer _renderer;

        private IGraphicControl _videoPoint;
        private IGraphicControl _deleteButton;
        /// <summary>
        /// Written through the dragInProgress setter so that each change also refreshes the delete
        /// button's visibility.
        /// </summary>
        private bool _dragInProgress;

        public const string WIDGET_SKIN_ID = "{2800DEDD-FB0B-42FE-B46F-FD48114218EA}";
        public const string MAP_IMMERSION_MODE_POINT_SKIN_ID = "{1E1BFE17-1C44-4A1C-81D7-56023124D3B8}";
        public const string MAP_IMMERSION_MODE_DELETE_LINK_BUTTON_SKIN_ID = "{462D299C-225B-4B59-9303-01A5587FADA2}";

        public string Guid { get; set; }
        public event EventHandler RequestToRemove;
        public event EventHandler DragStart;
        public event EventHandler DragFinish;

        public bool IsEditable { get; set; }

        public bool IsDeleteButtonHovered => _deleteButton?.IsUnderMouse ?? false;

        /// <summary>
        /// Forwards to the inner point control, so it needs createVideoPoint to have produced one.
        /// </summary>
        public override byte BackgroundAlpha
        {
            get { return _videoPoint.BackgroundAlpha; }
            set { _videoPoint.BackgroundAlpha = value; }
        }

        public ImmersionModeVideoPoint(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));

            // The layout must be a SpringLayout before setConstraintsOnControl casts it, and both
            // children must exist before the constraints reference them.
            Layout = new SpringLayout();

            _dragInProgress = false;
            IsEditable = false;

            IsVisible = true;
            AutoSize = true;

            createVideoPoint();
            createDeleteButton();
            setConstraintsOnControl();

            // Moves the widget onto the factory's top layer once its children are in place.
            Layer = _controlsFactory.LayerFactory.GetTopLayer();
        }

        public override void ProcessMouseLeave()
        {
            base.ProcessMouseLeave();

            // Leaving the widget can hide the delete button unless the button itself is hovered or
            // a drag is running.
            updateDeleteButtonVisibility();
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            base.ProcessMouseMove(e);

            updateDeleteButtonVisibility();
            e.Trapped = true;
        }

        private bool dragInProgress
        {
            set
            {
                _dragInProgress = value;
                updateDeleteButtonVisibility();
            }
        }

        /// <summary>
        /// Canceled and completed drops end the same way, undoing what videoPoint_MouseDown set up.
        /// </summary>
        protected override void OnDragDropCanceled()
        {
            base.OnDragDropCanceled();

            IsEnabled = true;
            // Goes through the setter so the button visibility is recomputed for the end of the
            // drag.
            dragInProgress = false;

            this.Call(DragFinish);
        }

        protected override void OnDragDropCompleted(IGraphicControl dragDestination)
        {
            base.OnDragDropCompleted(dragDestination);

            IsEnabled = true;
            dragInProgress = false;

            this.Call(DragFinish);
        }

        public override void Dispose()
        {
            // Disposes the renderer received in the constructor, then detaches the handlers
            // attached to the child controls before base disposal.
            _renderer.Dispose();

            _videoPoint.MouseDown -= videoPoint_MouseDown;
            _videoPoint.SkinApplied -= videoPoint_SkinApplied;

            _deleteButton.MouseClick -= deleteButton_MouseClick;
            _deleteButton.MouseMove -= deleteButton_MouseMove;
            _deleteButton.MouseLeave -= deleteButton_MouseLeave;
            _deleteButton.SkinApplied -= deleteButton_SkinApplied;

            base.Dispose();
        }

        private void setConstraintsOnControl()
        {
            var spring = (SpringLayout)Layout;

            spring.RemoveLayoutControl(this);

            // The point takes the widget's full width and height, and the delete button is aligned
            // to the widget's left and bottom edges.
            spring.SetConstraint(Edge.Width, _videoPoint, 0, Edge.Width, this);
            spring.SetConstraint(Edge.Height, _videoPoint, 0, Edge.Height, this);

            spring.SetConstraint(Edge.Left, _deleteButton, 0, Edge.Left, this);
            spring.SetConstraint(Edge.Bottom, _deleteButton, 0, Edge.Bottom, this);
        }

        private void createVideoPoint()
        {
            // A null result leaves _videoPoint null and nothing subscribed or added.
            _videoPoint = _controlsFactory.CreateGraphicControl(MAP_IMMERSION_MODE_POINT_SKIN_ID);

            if (_videoPoint != null)
            {
                _videoPoint.IsVisible = true;
                _videoPoint.AutoSize = true;

                _videoPoint.MouseDown += videoPoint_MouseDown;
                _videoPoint.SkinApplied += videoPoint_SkinApplied;
                _videoPoint.Cursor = Cursors.Hand;

                Controls.Add(_videoPoint);
            }
        }

        private void videoPoint_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // The widget is disabled and the drag flag set before DoDragDrop is called with Guid
            // as its data; DragStart follows.
            IsEnabled = false;

            dragInProgress = true;

            DoDragDrop(Guid);

            this.Call(DragStart);

            e.Trapped = true;
        }

        private void videoPoint_SkinApplied(object sender, EventArgs e)
        {
            // Re-fits the control to its preferred size whenever a skin is applied.
            _videoPoint.AutoSize = true;
            _videoPoint.Size = _videoPoint.PreferredSize;
        }

        private void createDeleteButton()
        {
            _deleteButton = _controlsFactory.CreateGraphicControl(MAP_IMMERSION_MODE_DELETE_LINK_BUTTON_SKIN_ID);

            if (_deleteButton != null)
            {
                _deleteButton.Layer = Layer;
                // Hidden at start; updateDeleteButtonVisibility decides later.
                _deleteButton.IsVisible = false;
                _deleteButton.AutoSize = true;

                _deleteButton.MouseClick += deleteButton_MouseClick;
                _deleteButton.MouseDown += deleteButton_MouseDown;
                _deleteButton.MouseMove += deleteButton_MouseMove;
                _deleteButton.MouseEnter += deleteButton_MouseEnter;
                _deleteButton.MouseLeave += deleteButton_MouseLeave;
                _deleteButton.SkinApplied += deleteButton_SkinApplied;

                Controls.Add(_deleteButton);
            }
        }

        private void deleteButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Only traps the press; removal is triggered on click.
            e.Trapped = true;
        }

        private void deleteButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Routes moves over the button through the widget's own handler, which refreshes
            // visibility and traps the event.
            ProcessMouseMove(e);
        }

        private void deleteButton_MouseEnter(object sender, EventArgs e)
        {
            updateDeleteButtonVisibility();
        }

        private void deleteButton_MouseLeave(object sender, EventArgs e)
        {
            updateDeleteButtonVisibility();
        }

        private void deleteButton_MouseClick(object sender, MouseEventArgs e)
        {
            this.Call(RequestToRemove);
        }

        private void deleteButton_SkinApplied(object sender, EventArgs e)
        {
            _deleteButton.AutoSize = true;
            _deleteButton.Size = _deleteButton.PreferredSize;
        }

        private void updateDeleteButtonVisibility()
        {
            if (_deleteButton != null)
            {
                // E.g. with IsEditable false the button is always hidden; when editable and no
                // drag is running, it hides once the mouse leaves both the widget and the button.
                _deleteButton.IsVisible = IsEditable && (_dragInProgress || IsUnderMouse || _deleteButton.IsUnderMouse);
            }
        }
    }
}
