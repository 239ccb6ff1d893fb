using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
    public static class PointerOperationsHelper
    {
        /// <summary>
        /// Converts pointer to array of structures of the specified length.
        /// Pointer points at another pointer.
        /// </summary>
        public static T[] UnpackDblPtrToArray<T>(global::System.IntPtr pointer, int length)
        {
            // The pointer is first dereferenced once to get the address of the first element.
            return UnpackPtrToArray<T>((global::System.IntPtr)Marshal.PtrToStructure(pointer, typeof (global::System.IntPtr)), length);
        }

        /// <summary>
        /// Converts pointer to array of structures of the specified length.
        /// Pointer points directly to mesh.
        /// </summary>
        private static T[] UnpackPtrToArray<T>(global::System.IntPtr pointer, int length)
        {
            // Elements are read at a fixed stride of the marshalled size of T; length must not
            // exceed the native buffer or reads run past it.
            int elementSize = Marshal.SizeOf(typeof(T));
            var result = new T[length];
            for (int i = 0; i < length; i++)
            {
                // Uses 64-bit arithmetic for the address; the offset i * elementSize is itself an
                // int product.
                var elPtr = new global::System.IntPtr(pointer.ToInt64() + i * elementSize);
                result[i] = (T) Marshal.PtrToStructure(elPtr, typeof(T));
            }
            return result;
        }
    }
}
