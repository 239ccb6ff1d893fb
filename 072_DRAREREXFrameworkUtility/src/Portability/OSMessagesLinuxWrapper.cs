/*
 * Sends window-manager requests for a form's native handle to an X11 server through libX11:
 * switching the window to fullscreen and setting its class hint. Each public method opens its own
 * display connection, looks up the window's root and parent with XQueryTree, does its work and
 * closes the connection in a finally block. Fullscreen is asked for by a _NET_WM_STATE client
 * message sent to the root window, while the class hint is written to the window and its parent.
 * Exceptions are logged, not rethrown.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DRAREREX.Framework.Utility.Portability
{
    internal class OSMessagesLinuxWrapper : IOSMessagesWrapper
    {
        /// <summary>
        /// Action codes carried in the first data item of a _NET_WM_STATE client message.
        /// </summary>
        internal enum NetWmStateRequest
        {
            _NET_WM_STATE_REMOVE = 0,
            _NET_WM_STATE_ADD = 1,
            _NET_WM_STATE_TOGGLE = 2
        };

        /// <summary>
        /// X11 event mask bits; together they deliver the message to clients that manage the root
        /// window's children, such as the window manager.
        /// </summary>
        private const int SubstructureNotifyMask = 1 << 19;
        private const int SubstructureRedirectMask = 1 << 20;

        #region X11 methods

        //
        // https://www.mono-project.com/docs/advanced/pinvoke/
        // getexports library.so | grep <search string>
        // ltrace library.so <other params>  ## for tracing linked library calls. Specifically what C/C++ calls the library is using.
        //

        [DllImport("libX11")]
        internal static extern IntPtr XOpenDisplay(IntPtr display);

        /// <summary>
        /// This function closes a connection to the X server for the display specified in the Display structure.
        /// </summary>
        [DllImport("libX11")]
        internal static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// XQueryTree queries the X server and returns the current list of windows.<br/>
        /// nchildren_return - Specifies the number of child windows. If there are no children, the list of child windows is returned as NULL.<br/>
        /// </summary>
        [DllImport("libX11")]
        internal static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root_return, out IntPtr parent_return, out IntPtr children_return, out int nchildren_return);

        /// <summary>
        /// Frees memory allocated by Xlib, here the child list returned by XQueryTree.
        /// </summary>
        [DllImport("libX11")]
        internal static extern int XFree(IntPtr data);

        /// <summary>
        /// With only_if_exists false, the server creates the atom if it does not know it yet.
        /// </summary>
        [DllImport("libX11")]
        internal static extern IntPtr XInternAtom(IntPtr display, string atom_name, bool only_if_exists);

        /// <summary>
        /// Provide a message to a window.
        /// </summary>
        [DllImport("libX11")]
        internal static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr event_mask, ref XEvent send_event);

        /// <summary>
        /// Write class name and other info to a window property.<br/>
        /// </summary>
        [DllImport("libX11")]
        internal static extern int XSetClassHint(IntPtr display, IntPtr window, ref XClassHint class_hint);

        [DllImport("libX11")]
        internal static extern IntPtr XSetErrorHandler(XErrorHandler error_handler);

        #endregion X11 methods

        /// <summary>
        /// Builds a ClientMessage event naming window and message_type, with l0 and l1 as the first
        /// two data items and the rest zero, and sends it to root. Format 32 means the data is read
        /// as 32-bit items.
        /// </summary>
        private static void SendMessage(IntPtr disp, IntPtr root, IntPtr window, IntPtr message_type, IntPtr l0, IntPtr l1)
        {
            XEvent ev = new XEvent();
            ev.ClientMessageEvent.type = XEventName.ClientMessage;
            ev.ClientMessageEvent.send_event = true;
            ev.ClientMessageEvent.window = window;
            ev.ClientMessageEvent.message_type = message_type;
            ev.ClientMessageEvent.format = 32;
            ev.ClientMessageEvent.ptr1 = l0;
            ev.ClientMessageEvent.ptr2 = l1;
            ev.ClientMessageEvent.ptr3 = IntPtr.Zero;
            ev.ClientMessageEvent.ptr4 = IntPtr.Zero;
            ev.ClientMessageEvent.ptr5 = IntPtr.Zero;

            XSendEvent(disp, root, false, (IntPtr)(SubstructureRedirectMask | SubstructureNotifyMask), ref ev);
        }

        /// <summary>
        /// Returns the root as Item1 and the parent as Item2; the child list is needed only by
        /// XQueryTree's signature, so it is freed at once when non-null.
        /// </summary>
        private static Tuple<IntPtr, IntPtr> XGetRootAndParent(IntPtr disp, IntPtr handle)
        {
            IntPtr _return;
            IntPtr _parent;
            IntPtr _children;
            int _childCount;

            XQueryTree(disp, handle, out _return, out _parent, out _children, out _childCount);

            if (_children != IntPtr.Zero)
            {
                XFree(_children);
            }
            return new Tuple<IntPtr, IntPtr>(_return, _parent);
        }

        public void EnableFullscreen(IntPtr formHandle)
        {
            Log.Debug("EnableFullscreen for 0x{0:X}", formHandle.ToInt64());
            IntPtr disp = IntPtr.Zero;
            try
            {
                // IntPtr.Zero opens the display named by the DISPLAY environment variable.
                disp = XOpenDisplay(IntPtr.Zero);
                var rootAndParent = XGetRootAndParent(disp, formHandle);

                IntPtr wmState = XInternAtom(disp, "_NET_WM_STATE", false);
                IntPtr fullscreen = XInternAtom(disp, "_NET_WM_STATE_FULLSCREEN", false);

                // The request names the parent window found above, with ADD as the action and the
                // fullscreen atom as the property.
                SendMessage(disp, rootAndParent.Item1, rootAndParent.Item2, wmState, (IntPtr)(int)NetWmStateRequest._NET_WM_STATE_ADD, fullscreen);
            }
            catch (Exception e)
            {
                // Catches managed failures, for example libX11 failing to load; the display is
                // still closed below.
                Log.Error($"Can't enable fullscreen: {e}");
            }
            finally
            {
                if (disp != IntPtr.Zero)
                {
                    XCloseDisplay(disp);
                }
            }
        }

        public void SetWindowClassHint(IntPtr formHandle, string className)
        {
            Log.Debug("SetWindowClassHint for 0x{0:X} => {1}", formHandle.ToInt64(), className);
            // Blank names are dropped after logging, so no display connection is opened for them.
            if (string.IsNullOrWhiteSpace(className))
            {
                return;
            }
            IntPtr disp = IntPtr.Zero;
            try
            {
                disp = XOpenDisplay(IntPtr.Zero);
                var rootAndParent = XGetRootAndParent(disp, formHandle);
                // The instance part and the class part of the hint get the same name.
                XClassHint classHint = new XClassHint
                {
                    res_name = className,
                    res_class = className
                };
                XSetClassHint(disp, formHandle, ref classHint);
                // The parent is updated only when XQueryTree reported one.
                if (rootAndParent.Item2 != IntPtr.Zero)
                {
                    XSetClassHint(disp, rootAndParent.Item2, ref classHint);
                }
            }
            catch (Exception e)
            {
                Log.Error($"Can't set window class hint: {e}");
            }
            finally
            {
                if (disp != IntPtr.Zero)
                {
                    XCloseDisplay(disp);
                }
            }
        }
    }
}
