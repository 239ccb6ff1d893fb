/*
 * Binds Windows WGL functions for pixel-buffer rendering. Core functions from opengl32.dll are
 * declared directly. The ARB pbuffer and pixel-format extension functions are looked up once in
 * the static constructor through wglGetProcAddress and stored as delegates. Each public wrapper
 * checks its handle arguments and whether its delegate was found, and returns false, IntPtr.Zero
 * or -1 instead of calling. Wrappers pin managed arrays so the native code receives raw pointers,
 * and CheckIfAllFunctionsAreLoaded reports whether every extension delegate is available.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    using global::System;
    using global::System.Runtime.InteropServices;
    using global::System.Security;

#pragma warning disable SA1121 // use built-in types
    using int_ptr = global::System.IntPtr;
#pragma warning restore SA1121
    using func_size_t = global::System.UInt32;
    using func_int = global::System.Int32;
    using func_BOOL = global::System.Boolean;
    using DRAREREX.Framework.Utility.Portability;
    using DRAREREX.Framework.BaseUtils.Logging;

    public static class Wgl
    {
        #region Constants

        // Attribute names and values of the WGL_ARB_pixel_format, WGL_ARB_pbuffer and
        // WGL_ARB_render_texture extensions (wglext.h), as PixelBuffer passes them.
        public const int WGL_DRAW_TO_PBUFFER_ARB = 0x202D;
        public const int WGL_ACCELERATION_ARB = 0x2003;
        public const int WGL_SUPPORT_OPENGL_ARB = 0x2010;
        public const int WGL_RED_BITS_ARB = 0x2015;
        public const int WGL_GREEN_BITS_ARB = 0x2017;
        public const int WGL_BLUE_BITS_ARB = 0x2019;
        public const int WGL_ALPHA_BITS_ARB = 0x201B;
        public const int WGL_FULL_ACCELERATION_ARB = 0x2027;
        public const int WGL_PBUFFER_WIDTH_ARB = 0x2034;
        public const int WGL_PBUFFER_HEIGHT_ARB = 0x2035;
        public const int WGL_TEXTURE_FORMAT_ARB = 0x2072;
        public const int WGL_TEXTURE_TARGET_ARB = 0x2073;
        public const int WGL_TEXTURE_RGBA_ARB = 0x2076;
        public const int WGL_TEXTURE_2D_ARB = 0x207A;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Core WGL entry points are bound directly; ExactSpelling stops the marshaller from
        /// searching for A- or W-suffixed names.
        /// </summary>
        [DllImport("opengl32.dll", EntryPoint = "wglDeleteContext", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool WglDeleteContext(int_ptr renderingContext);

        [DllImport("opengl32.dll", EntryPoint = "wglCreateContext", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int_ptr WglCreateContext(int_ptr deviceContext);

        [DllImport("opengl32.dll", EntryPoint = "wglGetCurrentContext", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int_ptr WglGetCurrentContext();

        [DllImport("opengl32.dll", EntryPoint = "wglGetCurrentDC", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int_ptr WglGetCurrentDC();

        /// <summary>
        /// Returns the address of an extension function for the current rendering context, or zero
        /// when the function is unknown or no context is current.
        /// </summary>
        [DllImport("opengl32.dll", EntryPoint = "wglGetProcAddress", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int_ptr WglGetProcAddress(string function);

        [DllImport("opengl32.dll", EntryPoint = "wglMakeCurrent", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool WglMakeCurrent(int_ptr deviceContext, int_ptr renderingContext);

        /// <summary>
        /// Lets two rendering contexts share display-list and texture-object space.
        /// </summary>
        [DllImport("opengl32.dll", EntryPoint = "wglShareLists", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool WglShareLists(int_ptr renderingContextToShare, int_ptr sourceRenderingContext);

        #endregion

        #region Delegates

        /// <summary>
        /// Private signatures matching the extension functions. Their pointer parameters let the
        /// wrappers pass pinned arrays, and func_size_t is an alias of UInt32.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private unsafe delegate bool wglChoosePixelFormatARBDelegate(
            int_ptr deviceContext,
            int* iAttributesList,
            float* fAttributesList,
            func_size_t maxFormatCount,
            [Out] int* piFormats,
            [Out] func_size_t* nNumFormats);

        [SuppressUnmanagedCodeSecurity]
        private unsafe delegate int_ptr wglCreatePbufferARB(int_ptr deviceContext, int pixelFormat, int width, int height, int* attribList);

        [SuppressUnmanagedCodeSecurity]
        private delegate bool wglDestroyPbufferARB(int_ptr hPbuffer);

        [SuppressUnmanagedCodeSecurity]
        private delegate int_ptr wglGetPbufferDCARB(int_ptr hPbuffer);

        [SuppressUnmanagedCodeSecurity]
        private unsafe delegate bool wglQueryPbufferARB(int_ptr hPbuffer, int attribute, [Out] int* value);

        [SuppressUnmanagedCodeSecurity]
        private delegate int wglReleasePbufferDCARB(int_ptr hPbuffer, int_ptr deviceContext);

        #endregion

        /// <summary>
        /// Each delegate is null when its function could not be found during type initialization;
        /// being readonly, it is never looked up again.
        /// </summary>
        private static readonly wglChoosePixelFormatARBDelegate _wglChoosePixelFormatARB;

        private static readonly wglCreatePbufferARB _wglCreatePbufferARB;

        private static readonly wglGetPbufferDCARB _wglGetPbufferDCARB;

        private static readonly wglQueryPbufferARB _wglQueryPbufferARB;

        private static readonly wglReleasePbufferDCARB _wglReleasePbufferDCARB;

        private static readonly wglDestroyPbufferARB _wglDestroyPbufferARB;

        #region Constructors

        /// <summary>
        /// Runs once, on first use of Wgl. Because wglGetProcAddress works against the current
        /// rendering context, the lookups only succeed if a context is current on this thread at
        /// that moment.
        /// </summary>
        static Wgl()
        {
            _wglChoosePixelFormatARB = (wglChoosePixelFormatARBDelegate)LoadFunction(
                "wglChoosePixelFormatARB",
                typeof(wglChoosePixelFormatARBDelegate));

            _wglCreatePbufferARB = (wglCreatePbufferARB)LoadFunction(
                "wglCreatePbufferARB",
                typeof(wglCreatePbufferARB));

            _wglGetPbufferDCARB = (wglGetPbufferDCARB)LoadFunction(
                "wglGetPbufferDCARB",
                typeof(wglGetPbufferDCARB));

            _wglQueryPbufferARB = (wglQueryPbufferARB)LoadFunction("wglQueryPbufferARB", typeof(wglQueryPbufferARB));

            _wglReleasePbufferDCARB = (wglReleasePbufferDCARB)LoadFunction(
                "wglReleasePbufferDCARB",
                typeof(wglReleasePbufferDCARB));

            _wglDestroyPbufferARB = (wglDestroyPbufferARB)LoadFunction(
                "wglDestroyPbufferARB",
                typeof(wglDestroyPbufferARB));
        }

        #endregion

        #region Public Methods and Operators

        public static bool CheckIfAllFunctionsAreLoaded()
        {
            // True only when all six extension delegates were found; callers can test this before
            // relying on pbuffer support.
            return _wglChoosePixelFormatARB != null && _wglCreatePbufferARB != null
                   && _wglGetPbufferDCARB != null && _wglQueryPbufferARB != null
                   && _wglReleasePbufferDCARB != null && _wglDestroyPbufferARB != null;
        }

        public static unsafe bool WglChoosePixelFormatARB(
            int_ptr deviceContext,
            int[] intAttributesList,
            float[] floatAttributesList,
            func_size_t maxFormatCount,
            [Out] int[] formatList,
            [Out] func_size_t[] nNumFormats)
        {
            // A zero device context or a missing function returns false without a native call.
            if (IntPtr.Zero == deviceContext || _wglChoosePixelFormatARB == null)
            {
                return false;
            }

            // fixed pins each array for the call, and a null or empty array yields a null pointer.
            // The integer and float attribute lists are name/value pairs ended by a zero entry. On
            // success formatList receives up to maxFormatCount formats, and nNumFormats[0]
            // receives their count.
            fixed (int* iAttributes = intAttributesList)
            {
                fixed (float* fAttributes = floatAttributesList)
                {
#pragma warning disable SA1121 // use built-in types
                    fixed (int* pfAttributes = formatList)
                    {
                        fixed (func_size_t* pnNumFormats = nNumFormats)
                        {
                            return _wglChoosePixelFormatARB(
                                deviceContext,
                                iAttributes,
                                fAttributes,
                                maxFormatCount,
                                pfAttributes,
                                pnNumFormats);
                        }
                    }
#pragma warning restore SA1121
                }
            }
        }

        public static unsafe IntPtr WglCreatePbufferARB(
            IntPtr deviceContext,
            int pixelFormat,
            int width,
            int height,
            int[] attribList)
        {
#pragma warning disable SA1121 // use built-in types
            // Returns IntPtr.Zero, the value the native call also returns on failure, when the
            // device context is zero or the function is missing.
            if (IntPtr.Zero == deviceContext || _wglCreatePbufferARB == null)
            {
                return IntPtr.Zero;
            }

            // A null or empty attribList passes a null pointer, meaning no extra pbuffer
            // attributes.
            fixed (int* attribListPtr = attribList)
            {
                return _wglCreatePbufferARB(deviceContext, pixelFormat, width, height, attribListPtr);
            }
#pragma warning restore SA1121
        }

        public static int_ptr WglGetPbufferDCARB(int_ptr hPbuffer)
        {
            if (IntPtr.Zero == hPbuffer || _wglGetPbufferDCARB == null)
            {
                return IntPtr.Zero;
            }

            // The returned device context is later passed, with the same pbuffer handle, to
            // WglReleasePbufferDCARB.
            return _wglGetPbufferDCARB(hPbuffer);
        }

        public static unsafe bool WglQueryPbufferARB(int_ptr hPbuffer, int attribute, [Out] int[] value)
        {
            if (IntPtr.Zero == hPbuffer || _wglQueryPbufferARB == null)
            {
                return false;
            }

            // value needs room for at least one int; the native function writes the attribute's
            // value into value[0].
            fixed (int* valuePtr = value)
            {
                return _wglQueryPbufferARB(hPbuffer, attribute, valuePtr);
            }
        }

        public static func_int WglReleasePbufferDCARB(int_ptr hPbuffer, int_ptr deviceContext)
        {
            // -1 marks a rejected call here, distinct from the 1 and 0 that the native function
            // returns.
            if (IntPtr.Zero == hPbuffer || IntPtr.Zero == deviceContext || _wglReleasePbufferDCARB == null)
            {
                return -1;
            }

            return _wglReleasePbufferDCARB(hPbuffer, deviceContext);
        }

        public static func_BOOL WglDestroyPbufferARB(int_ptr hPbuffer)
        {
            // A zero handle or a missing function yields false, like a native failure.
            if (IntPtr.Zero == hPbuffer || _wglDestroyPbufferARB == null)
            {
                return false;
            }

            return _wglDestroyPbufferARB(hPbuffer);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resolves one extension function to a delegate of the given type, or returns null when
        /// the address is zero.
        /// </summary>
        private static Delegate LoadFunction(string name, Type type)
        {
            var ptr = IntPtr.Zero;
            // Catching these exceptions keeps the static constructor from throwing a
            // TypeInitializationException when opengl32.dll or its export is absent. Such an
            // exception would make every member of Wgl unusable.
            try
            {
                ptr = WglGetProcAddress(name);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                // On Unix the failure is not logged; it is logged only on other systems.
                if (!PortabilityUtils.IsRunUnderUnix)
                {
                    Log.Error($"[Wgl static .ctor] WGL LoadFunction '{name}' fails: {ex.Message}");
                }
            }

            if (ptr != IntPtr.Zero)
            {
                return Marshal.GetDelegateForFunctionPointer(ptr, type);
            }

            return null;
        }

        #endregion
    }
}
