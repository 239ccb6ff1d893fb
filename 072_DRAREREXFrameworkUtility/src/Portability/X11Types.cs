using System.Runtime.InteropServices;

namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Event types of Xlib (X.h); only the client message is sent here.
    /// </summary>
    internal enum XEventName
    {
        ClientMessage = 33
    }

    /// <summary>
    /// XClientMessageEvent of Xlib with the format 32 data as five longs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XClientMessageEvent
    {
        public XEventName type;
        public IntPtr serial;
        public bool send_event;
        public IntPtr display;
        public IntPtr window;
        public IntPtr message_type;
        public int format;
        public IntPtr ptr1;
        public IntPtr ptr2;
        public IntPtr ptr3;
        public IntPtr ptr4;
        public IntPtr ptr5;
    }

    /// <summary>
    /// The XEvent union of Xlib: 24 longs (192 bytes on 64-bit), of which the client message is
    /// the member used here.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 192)]
    internal struct XEvent
    {
        [FieldOffset(0)]
        public XEventName type;

        [FieldOffset(0)]
        public XClientMessageEvent ClientMessageEvent;
    }

    /// <summary>
    /// XClassHint of Xlib: the WM_CLASS name and class of a window.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XClassHint
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string res_name;

        [MarshalAs(UnmanagedType.LPStr)]
        public string res_class;
    }

    /// <summary>
    /// XErrorEvent of Xlib, handed to an error handler.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XErrorEvent
    {
        public int type;
        public IntPtr display;
        public IntPtr resourceid;
        public IntPtr serial;
        public byte error_code;
        public byte request_code;
        public byte minor_code;
    }

    internal delegate int XErrorHandler(IntPtr display, ref XErrorEvent error_event);
}
