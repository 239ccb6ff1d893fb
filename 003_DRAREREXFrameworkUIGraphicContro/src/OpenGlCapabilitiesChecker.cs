/*
 * Static queries about the current OpenGL driver: extensions, WGL functions, business-layer entry
 * points, version and maximum texture size. The three extension flags are cached after their first
 * query, so they reflect whichever context was current then. Most methods catch exceptions, log
 * them and return a fallback of false, null or 1024. IsFboSupported goes beyond the extension
 * string by building a real framebuffer and texture and trying to render into them.
 */
using System;
using DRAREREX.Framework.BaseUtils.Logging;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Buffers;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL 
{
    public static class OpenGlCapabilitiesChecker
    {
        public const string EXTENSION_BLEND_FUNC_SEPARATE = "GL_EXT_blend_func_separate";
        public const string EXTENSION_EXT_FBO_BUFFER = "GL_EXT_framebuffer_object";

        public const string EXTENSION_EXT_PBO_BUFFER = "WGL_ARB_pbuffer";
        public const string EXTENSION_EXT_PBO_BUFFER_PIXEL_FORMAT = "WGL_ARB_pixel_format";
        public const string EXTENSION_ARB_FBO_BUFFER = "GL_ARB_framebuffer_object";
        public const string BL_REQUIREMENTS_FOR_FBO_BUFFER = "BL_REQUIREMENTS_FOR_FBO_BUFFER";
        public const string BL_REQUIREMENTS = "BL_REQUIREMENTS";

        private const string ERROR_MESSAGE = "Error while checking supported OpenGL feature.";

        private const string EXTENSION_NPOT_TEXTURES = "GL_ARB_texture_non_power_of_two";
        private const string EXTENSION_ANISOTROPIC_FILTER = "GL_EXT_texture_filter_anisotropic";
        /// <summary>
        /// Null means not yet queried. Once set, a value holds for the rest of the process.
        /// </summary>
        private static bool? _npotTexturesSupported;
        private static bool? _blendFuncSeparateSupported;
        private static bool? _anisotropicFilterSupported;

        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext("OpenGlCapabilitiesChecker");
        const int DEFAULT_TEXTURE_SIZE = 1024;

        public static bool IsBlendFuncSeparateSupported()
        {
            return checkExtension(ref _blendFuncSeparateSupported, EXTENSION_BLEND_FUNC_SEPARATE);
        }
        
        public static bool IsFboSupported()
        {
            // The cheap extension-string test runs first, so no buffers are created on drivers
            // without either FBO extension.
            if (!IsFboExtensionAvailable())
                return false;
            
            var isFboSupported = false;
            var extensions = OpenTKHelpers.Extensions;
            if (extensions.Contains(EXTENSION_EXT_FBO_BUFFER) || extensions.Contains(EXTENSION_ARB_FBO_BUFFER))
            {
                // The framebuffer is sized to the primary screen. The using blocks dispose the
                // texture and buffer even when rendering throws.
                using (var fboBuffer = new FboBuffer(Screen.PrimaryScreen.Bounds.Size))
                {
                    try
                    {
                        using (var texture = new Texture(Guid.NewGuid().ToString(), false, false))
                        {
                            // The result is whatever BeginRender reports, and EndRender runs
                            // either way.
                            isFboSupported = fboBuffer.BeginRender(texture, Screen.PrimaryScreen.Bounds.Size);
                            fboBuffer.EndRender();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Debug(ex, "Invalid buffer.");
                        // Any exception while creating the texture or rendering counts as
                        // unsupported.
                        return false;
                    }
                }
            }
            return isFboSupported;
        }

        public static bool IsFboExtensionAvailable()
        {
            var extensions = OpenTKHelpers.Extensions;
            return extensions.Contains(EXTENSION_EXT_FBO_BUFFER) || extensions.Contains(EXTENSION_ARB_FBO_BUFFER);
        }

        public static bool NpotTexturesSupported => checkExtension(ref _npotTexturesSupported, EXTENSION_NPOT_TEXTURES);

        public static bool AnisotropicFilterSupported => checkExtension(ref _anisotropicFilterSupported, EXTENSION_ANISOTROPIC_FILTER);

        /// <summary>
        /// Passing the field by reference lets the three cached flags share one helper. The
        /// extension list is read only on each field's first call.
        /// </summary>
        private static bool checkExtension(ref bool? cached, string name)
        {
            if (!cached.HasValue)
            {
                cached = OpenTKHelpers.Extensions.Contains(name);
            }

            return cached.Value;
        }

        public static bool IsWglSupported()
        {
            try
            {
                // An exception while checking the WGL functions counts as unsupported.
                return Wgl.CheckIfAllFunctionsAreLoaded();
            }
            catch (Exception ex)
            {
                Log.Error(ex, ERROR_MESSAGE);
                return false;
            }
        }

        public static bool CheckBusinessLayerRequirements()
        {
            try
            {
                return OpenGlBusinessLayerRequirementsChecker.CheckIfAllFunctionsForBlAreSupported();
            }
            catch (Exception ex)
            {
                Log.Error(ex, ERROR_MESSAGE);
                return false;
            }
        }
        
        public static bool CheckBusinessLayerRequirementsForFboBuffer()
        {
            try
            {
                return OpenGlBusinessLayerRequirementsChecker.CheckIfAllFunctionsForBlFboAreSupported();
            }
            catch (Exception ex)
            {
                Log.Error(ex, ERROR_MESSAGE);
                return false;
            }
        }

        public static Version GetOpenGlVersion()
        {
            try
            {
                // Callers receive null instead of an exception when the version string cannot be
                // read or parsed.
                return OpenTK.Graphics.OpenGL.GL.GetString(StringName.Version).ParseVersion();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error in creating OpenGL test control.");
                return null;
            }
        }

        public static int GetOpenGLMaxTextureSize()
        {
            try
            {
                GL.GetInteger(GetPName.MaxTextureSize, out var size);
                return size;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error when requesting max texture size OpenGL.");
                return DEFAULT_TEXTURE_SIZE; //lets use 1024 by deafult if we're unable to request real size
            }
        }
    }
}
