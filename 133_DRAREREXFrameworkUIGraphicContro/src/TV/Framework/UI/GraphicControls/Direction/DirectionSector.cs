/*
 * Makes a clickable direction sector widget that toggles a selected flag when pressed inside its
 * mask. It swaps its background between the normal, hovered and pressed images of its Style. Each
 * mouse handler hit-tests the point through a ContainsPointProcessor, then calls one of three
 * image setters. The setters read the shared _selected flag and do nothing while Style is null, so
 * images appear only after Style is assigned and a skin or mouse event triggers a refresh.
 */
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.UI.GraphicControls.Direction;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace TV.Framework.UI.GraphicControls.Direction
{
    public class DirectionSector : Widget, IDirectionSector
    {
        #region ctor

        public DirectionSector(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory, Orientation orientation)
            : base(skinId, renderer, layerFactory)
        {
            // Hit-tests points against this widget's mask for every mouse handler.
            _processor = new ContainsPointProcessor(this);
            // Sectors start selected, so their resting image is Style.PressedImage until toggled.
            _selected = true;
            Orientation = orientation;
        }

        #endregion

        #region IDirectionSector implementation
        /// <summary> Выделен </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Refreshes the background right away, so a selected sector shows the pressed
                // image and an unselected one the normal image.
                _selected = value;
                setNormalImage();
            }
        }

        public Orientation Orientation
        {
            get;
            private set;
        }

        public IDirectionSectorStyle Style { get; set; }

        #region IDirectionSector members processing methods

        /// <summary>
        /// Hovering shows HoveredImage even on a selected sector, and moving out of the mask
        /// restores the image that matches the selection.
        /// </summary>
        public void MouseMoveProcess(Point point)
        {
            if (_processor.PointBelongsToMask(point))
            {
                setHoveredImage();
            }
            else
            {
                setNormalImage();
            }
        }

        /// <summary>
        /// A release outside the mask leaves the pressed image in place until the next move or
        /// leave event.
        /// </summary>
        public void MouseUpProcess(Point point)
        {
            if (_processor.PointBelongsToMask(point))
            {
                setNormalImage();
            }
        }

        public void MouseDownProcess(Point point)
        {
            if (_processor.PointBelongsToMask(point))
            {
                // Writes the field instead of using the Selected setter, which would refresh to
                // the resting image, so the pressed image stays shown while the button is held.
                _selected = !Selected;
                setPressedImage();
            }
        }

        public void MouseLeaveProcess()
        {
            setNormalImage();
        }

        protected override void OnSkinApplied()
        {
            setNormalImage();
            base.OnSkinApplied();
        }

        private void setPressedImage()
        {
            if (Style == null)
            {
                return;
            }
            BackgroundImage = Style.PressedImage;
        }

        private void setHoveredImage()
        {
            if (Style == null)
            {
                return;
            }
            BackgroundImage = Style.HoveredImage;
        }

        private void setNormalImage()
        {
            if (Style == null)
            {
                return;
            }
            // The pressed image doubles as the resting look of a selected sector.
            BackgroundImage = Selected ? Style.PressedImage : Style.NormalImage;
        }

        #endregion

        #endregion

        #region members

        private ContainsPointProcessor _processor;
        private bool _selected;

        #endregion
    }
}
