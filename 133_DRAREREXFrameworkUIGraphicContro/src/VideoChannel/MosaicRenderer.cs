/*
 * Draws a texture with a pixelated mosaic effect, using an ARB fragment program that snaps each
 * fragment's texture coordinate down to the corner of a grid cell before sampling. Draw picks the
 * texture, initMosaicParams turns the drawing-area size into a cell size in texture coordinates
 * stored in _dx1/_dy1, and enable compiles the program on first use and loads those values. The
 * caller's drawFigure callback then draws while the program is active, and the program is disabled
 * afterwards. Which texture source is available depends on the constructor used.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using OpenTK.Graphics.OpenGL;
using Math = System.Math;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    public class MosaicRenderer : IMosaicRenderer
    {
        #region Variables

        /// <summary>
        /// The program divides the coordinate by the cell size (local[1] holds its reciprocal),
        /// floors it and multiplies back, so a cell of 0.02 maps coordinate 0.047 to
        /// floor(2.35)*0.02 = 0.04 and every fragment in a cell samples the same texel.
        /// </summary>
        private const string MASK_CODE =
            "!!ARBfp1.0\r\n" +
            "            TEMP maskSize, invMaskSize, texCoord; \r\n" +
            "            MOV maskSize, program.local[0];\r\n" +
            "            MOV invMaskSize, program.local[1];\r\n" +
            "            MOV texCoord, fragment.texcoord[0];\r\n" +
            "            MUL texCoord, texCoord, invMaskSize;\r\n" +
            "            FLR texCoord, texCoord;\r\n" +
            "            MUL texCoord, texCoord, maskSize;\r\n" +
            "            TEX result.color, texCoord, texture[0], 2D;\r\n" +
            "            END";

	    /// <summary>
	    /// Cell width in texture coordinates, written by initMosaicParams and read by enable; _dy1
	    /// is the matching height.
	    /// </summary>
	    private double _dx1;
	    private double _dy1;
	    private readonly ITextureHolder _textureHolder;
	    private readonly IVideoFrame _videoFrame;
	    private ShaderProgram _maskProgram;
	    private const int NOT_INITIALIZED_TEXTURE_ID = 0;
		private const int MIN_TEXTURE_SIZE = 1024;
		private const int MAX_SIZE = 1000;
		private const int MIN_SIZE = 100;
		private const int REDUCTION_SIZE = 2;
		private const int MAX_REDUCTION = 5;
	    #endregion

		public MosaicRenderer(ITextureHolder textureHolder)
	    {
		    _textureHolder = Guard.ArgumentNotNull(textureHolder, "textureHolder");
	    }

	    public MosaicRenderer(IVideoFrame videoFrame)
	    {
		    _videoFrame = Guard.ArgumentNotNull(videoFrame, "videoFrame");
	    }
		#region Макроблочность mosaic

		private bool initMosaicParams(ITexture texture, Size drawingArea)
		{
			
			// Texture id 0 means the texture was never created, so Draw skips the callback.
			if (texture == null || texture.Id == NOT_INITIALIZED_TEXTURE_ID)
				return false;

			// These settings apply to whatever texture is bound to Texture2D; clamping stops
			// linear filtering at the edge from blending in texels from the opposite side.
			GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int) TextureMagFilter.Linear);
			GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int) TextureMinFilter.Linear);

			GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)All.ClampToEdge);
			GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)All.ClampToEdge);

			var cellSize = mosaicCellSize(drawingArea);
			// The width is taken as at least 1024 and the height follows the texture's aspect
			// ratio, so a 640x480 texture counts as 1024x768 and a 21.1 cell gives _dx1 ≈ 0.0206
			// and _dy1 ≈ 0.0275.
			var textureWidth = Math.Max(texture.TextureSize.Width, MIN_TEXTURE_SIZE);
			var textureHeight = textureWidth / ((double)texture.TextureSize.Width / texture.TextureSize.Height);

			_dx1 = cellSize / textureWidth;
			_dy1 = cellSize / textureHeight;
			
			return true;

		}
		/// <summary>
		/// Вычисляет требуемый размер тайла с mosaic эффектом в координатах текстуры, исходя из требуемого размера
		/// цифровой зоны, количества циклов увеличения(шагов)
		/// </summary>
		/// <param name="fs">Размер рабочей области в пикселах</param>
		/// <returns>ширина в пикселах виртуального размера тайла</returns>
		private double mosaicCellSize(Size fs)
		{
			// Both sides are capped at 1000 pixels; the width is also floored at 100, but only in
			// the reduction term.
			var width = Math.Min(fs.Width, MAX_SIZE);
			var height = Math.Min(fs.Height, MAX_SIZE);

			var reduction = MAX_REDUCTION - REDUCTION_SIZE * Math.Max(width, MIN_SIZE) / (double)MAX_SIZE;

			// For 800x600 the reduction is 5 - 2*800/1000 = 3.4 and the diagonal term is 1000/1000
			// = 1, so the cell is 2^4.4 ≈ 21.1 pixels.
			return Math.Pow(2.0, reduction + Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2)) / MAX_SIZE);
		}

		private void enable()
		{
			// The program is built once and reused until Dispose.
			if (_maskProgram == null)
			{
				_maskProgram = new ShaderProgram(MASK_CODE);
			}
			_maskProgram.Enable();
			// Slot 0 holds the cell size and slot 1 its reciprocal, matching the two multiplies in
			// MASK_CODE; the cell is a power of two and the width is at least 1024, so _dx1 is
			// never zero here.
			_maskProgram.SetLocalParameter(0, _dx1, _dy1, 0.0, 0.0);
			_maskProgram.SetLocalParameter(1, 1.0 / _dx1, 1.0 / _dy1, 0.0, 0.0);
		}

		#endregion

	    public void Dispose()
	    {
		    _maskProgram?.Dispose();
	    }

	    public void Draw(Action<ITexture> drawFigure, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture = null)
	    {
		    // Priority is the freeze texture, then the video frame's current texture, then the
		    // holder's texture; each constructor sets only one of the two sources.
		    var texture = freezeTexture ??
		                  (_videoFrame == null
			                  ? null
			                  : (_videoFrame.VideoData == null ? null : _videoFrame.VideoData.Texture))
		                  ?? (_textureHolder == null ? null : _textureHolder.Texture);

		    // Without a usable texture, drawFigure is never called.
		    if (initMosaicParams(texture, drawingArea.GetVideoSize()))
			    enable();
		    else
			    return;

		    try
		    {
		        drawFigure(texture);

		    }
		    finally
		    {
		        // Runs even if drawFigure throws, so the program is not left active for later
		        // drawing.
		        _maskProgram.Disable();
		    }
	    }
    }
}
