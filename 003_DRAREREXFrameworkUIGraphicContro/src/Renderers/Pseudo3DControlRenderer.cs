/*
 * Draws one image of a two-dimensional image matrix, chosen by the control's current slice. The
 * image is loaded into a single lazily created texture, which is reloaded only when the slice
 * changes. It is drawn at its original size from the control's origin.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    public class Pseudo3DControlRenderer : GraphicControlRenderer, IPseudo3DControlRenderer
    {
        #region Constants
        private const int INDEX_X_AXIS = 0;
        private const int INDEX_Y_AXIS = 1;
        #endregion

        #region Fields
        /// <summary>
        /// Starts at (0,0); the first draw always loads an image because no texture exists yet.
        /// </summary>
        private Point _currentLoadedSlice;
        private ITexture _textureForCurrentSlice;
        #endregion

        #region Properties
        /// <summary>
        /// The texture is created on first use and reused for every later slice.
        /// </summary>
        private ITexture textureForCurrentSlice
        {
            get
            {
                return _textureForCurrentSlice ?? (_textureForCurrentSlice = CreateTexture());
            }
        }
        #endregion

        #region Public methods

        public void Draw(IPseudo3DControl pseudo3DControl)
        {
            Guard.ArgumentNotNull(pseudo3DControl, "pseudo3DControl");

            if (IsDisposed)
            {
                return;
            }

            // With no current slice nothing is drawn.
            if (pseudo3DControl.CurrentSlice != null)
            {
                var sliceXAxisPosition = pseudo3DControl.CurrentSlice.Value.X;
                var sliceYAxisPosition = pseudo3DControl.CurrentSlice.Value.Y;

                // An exclusive range from -1 to the dimension length allows indices 0 to length-1;
                // for a length of 4 that is 0 to 3.
                Guard.ArgumentInRangeExclusive(sliceXAxisPosition, "x", -1, pseudo3DControl.ImageMatrix.GetLength(INDEX_X_AXIS));
                Guard.ArgumentInRangeExclusive(sliceYAxisPosition, "y", -1, pseudo3DControl.ImageMatrix.GetLength(INDEX_Y_AXIS));

                // Reloading only on a slice change avoids reading the resource every frame.
                if (_textureForCurrentSlice == null || _currentLoadedSlice != pseudo3DControl.CurrentSlice.Value)
                {
                    _currentLoadedSlice = pseudo3DControl.CurrentSlice.Value;
                    textureForCurrentSlice.LoadImage(ResourceManager.GetResource(pseudo3DControl.ImageMatrix[sliceXAxisPosition, sliceYAxisPosition]));
                }

                GL.Color4(1f, 1f, 1f, 1f);
                // Drawn at the image's original size, not scaled to the control.
                textureForCurrentSlice.Draw(new Rectangle(new Point(0, 0), _textureForCurrentSlice.OriginalImageSize));
            }
        }

        #endregion
    }
}
