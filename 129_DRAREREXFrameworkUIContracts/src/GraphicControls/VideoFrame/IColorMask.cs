/*
 * Describes a read-only mask of Width by Height with its bytes in Mask, a grid flag, and a custom
 * alpha byte alongside an IsCustomAlpha flag.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IColorMask
    {
        int Width
        {
            get;
        }

        int Height
        {
            get;
        }

        bool IsGrid
        {
            get;
        }

        bool IsCustomAlpha
        {
            get;
        }

        byte CustomAlpha
        {
            get;
        }

        IList<byte> Mask
        {
            get;
        }
    }
}
