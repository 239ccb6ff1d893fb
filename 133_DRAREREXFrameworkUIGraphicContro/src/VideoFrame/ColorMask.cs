/*
 * Holds a byte mask together with its grid size and alpha settings. Every setting is fixed at
 * construction; only `Mask` can be replaced afterwards.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class ColorMask : IColorMask
    {
        /// <summary>
        /// Defaults to an 80×60 grid with custom alpha off and a custom alpha of 0.
        /// </summary>
        public ColorMask(IList<byte> mask, int width = 80, int height = 60, bool isGrid = true, bool isCustomAlpha = false, byte customAlpha = 0)
        {
            Width = width;
            Height = height;
            IsGrid = isGrid;
            IsCustomAlpha = isCustomAlpha;
            CustomAlpha = customAlpha;

            Mask = mask;
        }

        /// <summary>
        /// The copy gets the source's settings but shares the same `Mask` list object, so edits to
        /// one list's contents show in both.
        /// </summary>
        public ColorMask(IColorMask colorMask)
            : this(colorMask.Mask, colorMask.Width, colorMask.Height, colorMask.IsGrid, colorMask.IsCustomAlpha,
                colorMask.CustomAlpha)
        {
        }

        public int Width { get; }
        public int Height { get; }
        public bool IsGrid { get; }
        public bool IsCustomAlpha { get; }
        public byte CustomAlpha { get; }

        public IList<byte> Mask { get; set; }
    }
}
