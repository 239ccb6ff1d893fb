/*
 * Four floats packed with no padding in declared order, 16 bytes in all.
 */
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct Vertex2D
    {
        public float X, Y;
        public float U, V;
    }
}
