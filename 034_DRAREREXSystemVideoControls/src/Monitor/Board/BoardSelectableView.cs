/*
 * Abstract base widget for selectable board entries that tracks four display flags: selected,
 * hovered, under mouse and odd. It calls the subclass's UpdateBackground whenever one of these
 * flags actually changes, and again after a skin is applied. Subclasses decide how those flags and
 * the two background image strings turn into a look.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public abstract class BoardSelectableView : Widget, IBoardSelectableView
    {
        private bool _isHovered;
        private bool _isSelected;
        private bool _isOdd;

        /// <summary>
        /// Runs after a flag value is stored, so implementations should read the current flags
        /// rather than assume which one changed.
        /// </summary>
        protected abstract void UpdateBackground();

        protected BoardSelectableView(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : base(renderer, layerFactory)
        {
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    UpdateBackground();
                }               
            }
        }

        public override bool IsUnderMouse
        {
            get { return base.IsUnderMouse; }
            set
            {
                // Checks against the base getter so that setting the same value skips a redraw.
                if (IsUnderMouse == value) return;
                base.IsUnderMouse = value;
                UpdateBackground();
            }
        }

        public bool IsHovered
        {
            get { return _isHovered; }
            set
            {
                if (_isHovered != value)
                {
                    _isHovered = value;
                    UpdateBackground();
                }
            }
        }

        public virtual bool IsOdd
        {
            get { return _isOdd; }
            set
            {
                if (_isOdd != value)
                {
                    _isOdd = value;
                    UpdateBackground();
                }
            }
        }

        /// <summary>
        /// Setting either image string does not call UpdateBackground, so the new value appears
        /// only on the next flag change or skin application.
        /// </summary>
        public string SelectedBackgroundImage { get; set; }

        public string HoverBackgroundImage { get; set; }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // Runs after the base skin handling has finished, so the background is recomputed
            // last.
            UpdateBackground();
        }

        protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
        {
            // Trapped is set before the base handler runs, so the base already receives the event
            // marked as trapped.
            e.Trapped = true;
            base.OnMouseDoubleClick(e);
        }
    }
}
