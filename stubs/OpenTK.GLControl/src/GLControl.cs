// Stand-in for OpenTK.GLControl (OpenTK's WinForms control), which no registry serves: a control that makes an
// OpenGL (GLX) context for its own window and makes it current, on X11 as Mono's WinForms draws there.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenTK.Graphics;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private const string XPLATUI_X11 = "System.Windows.Forms.XplatUIX11, System.Windows.Forms";
        private static readonly int[] VISUAL_ATTRIBUTES = { 4 /* GLX_RGBA */, 5 /* GLX_DOUBLEBUFFER */, 12 /* GLX_DEPTH_SIZE */, 16, 0 };

        private readonly Type _xplatui = Type.GetType(XPLATUI_X11);
        private readonly IntPtr _visualInfo;
        private IntPtr _glxContext;
        private GraphicsContext _context;

        public GLControl() : this(GraphicsMode.Default)
        {
        }

        public GLControl(GraphicsMode mode)
        {
            // The window must be made with an OpenGL visual: Mono's WinForms takes it from XplatUIX11.CustomVisual
            // and CustomColormap when the handle is created.
            _visualInfo = glXChooseVisual(Display, getField<int>("ScreenNo"), VISUAL_ATTRIBUTES);
            var visual = Marshal.ReadIntPtr(_visualInfo);
            setField("CustomVisual", visual);
            setField("CustomColormap", XCreateColormap(Display, getField<IntPtr>("RootWindow"), visual, 0));
        }

        private IntPtr Display => getField<IntPtr>("DisplayHandle");

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _glxContext = glXCreateContext(Display, _visualInfo, IntPtr.Zero, true);
            glXMakeCurrent(Display, Handle, _glxContext);
            _context = new GraphicsContext(new ContextHandle(_glxContext), glXGetProcAddressARB, () => new ContextHandle(glXGetCurrentContext()));
            _context.LoadAll();
            Context = new GlxContext(this, _context);
            WindowInfo = new GlxWindowInfo(Handle);
        }

        /// <summary>The control's context: made current and swapped through GLX for this window.</summary>
        public IGraphicsContext Context { get; private set; }

        public OpenTK.Platform.IWindowInfo WindowInfo { get; private set; }

        public void MakeCurrent() => glXMakeCurrent(Display, Handle, _glxContext);

        public void SwapBuffers() => glXSwapBuffers(Display, Handle);

        protected override void Dispose(bool disposing)
        {
            if (disposing && _glxContext != IntPtr.Zero)
            {
                glXMakeCurrent(Display, IntPtr.Zero, IntPtr.Zero);
                glXDestroyContext(Display, _glxContext);
                _glxContext = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        private T getField<T>(string name) => (T)_xplatui.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

        private void setField(string name, object value) => _xplatui.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);

        [DllImport("libX11")]
        private static extern IntPtr XCreateColormap(IntPtr display, IntPtr window, IntPtr visual, int alloc);

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXChooseVisual(IntPtr display, int screen, int[] attributes);

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXCreateContext(IntPtr display, IntPtr visualInfo, IntPtr shareList, bool direct);

        [DllImport("libGL.so.1")]
        private static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);

        [DllImport("libGL.so.1")]
        private static extern void glXDestroyContext(IntPtr display, IntPtr context);

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXGetCurrentContext();

        [DllImport("libGL.so.1")]
        private static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);

        private class GlxWindowInfo : OpenTK.Platform.IWindowInfo
        {
            public GlxWindowInfo(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
            public void Dispose() { }
        }

        /// <summary>OpenTK's context for this control: GL entry points from the wrapped context, current and
        /// swapped on the window it is made current for (the control's own by default).</summary>
        private class GlxContext : IGraphicsContext
        {
            private readonly GLControl _owner;
            private readonly GraphicsContext _inner;
            private IntPtr _window;

            public GlxContext(GLControl owner, GraphicsContext inner) { _owner = owner; _inner = inner; _window = owner.Handle; }
            // Current on, and swapped on, the window it was last made current for (another form's pane shares it).
            public void SwapBuffers() => glXSwapBuffers(_owner.Display, _window);
            public void MakeCurrent(OpenTK.Platform.IWindowInfo window) => glXMakeCurrent(_owner.Display, _window = window?.Handle ?? _owner.Handle, _owner._glxContext);
            public bool IsCurrent => glXGetCurrentContext() == _owner._glxContext;
            public bool IsDisposed => _owner._glxContext == IntPtr.Zero;
            public bool VSync { get; set; }
            public int SwapInterval { get; set; }
            public void Update(OpenTK.Platform.IWindowInfo window) { }
            public GraphicsMode GraphicsMode => _inner.GraphicsMode;
            public bool ErrorChecking { get; set; }
            public void LoadAll() => _inner.LoadAll();
            public void Dispose() { }
        }

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXGetProcAddressARB(string name);
    }
}
