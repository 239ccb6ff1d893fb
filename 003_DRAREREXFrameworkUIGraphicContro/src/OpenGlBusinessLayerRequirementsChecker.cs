/*
 * Reports whether the current OpenGL context exposes the entry points the business layer needs.
 * One check covers the ARB program and multitexture functions; a separate check covers the EXT
 * framebuffer functions. Each check ANDs the availability of every name, so one missing function
 * gives false, and the result is logged at debug level.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    static class OpenGlBusinessLayerRequirementsChecker
    {
        public static bool CheckIfAllFunctionsForBlAreSupported()
        {
            Log.Debug("[OpenGlBusinessLayerRequirementsChecker]: Start checking that all functions, required by business layer, are supported.");
            var result = true;
                // `&=` does not short-circuit, so every name is queried even after one fails.
                result &= OpenTKHelpers.IsFunctionAvailable("glGenProgramsARB");
                result &= OpenTKHelpers.IsFunctionAvailable("glDeleteProgramsARB");
                result &= OpenTKHelpers.IsFunctionAvailable("glBindProgramARB");
                result &= OpenTKHelpers.IsFunctionAvailable("glActiveTextureARB");
                result &= OpenTKHelpers.IsFunctionAvailable("glMultiTexCoord2fvARB");

            Log.Debug("[OpenGlBusinessLayerRequirementsChecker]: Finish checking that all functions, required by business layer, are supported. Result = {0}.", result);

            return result;
        }

        public static bool CheckIfAllFunctionsForBlFboAreSupported()
        {
            Log.Debug("[OpenGlBusinessLayerRequirementsChecker]: Start checking that all required functions for BL FBO are supported.");
            var result = true;
            // This check is independent of the program and multitexture check above, and callers
            // may need both.
            result &= OpenTKHelpers.IsFunctionAvailable("glGenFramebuffersEXT");
            result &= OpenTKHelpers.IsFunctionAvailable("glBindFramebufferEXT");
            result &= OpenTKHelpers.IsFunctionAvailable("glFramebufferTexture2DEXT");
            Log.Debug("[OpenGlBusinessLayerRequirementsChecker]: Finish checking that all required functions for BL FBO are supported. Result = {0}.", result);

            return result;
        }
    }
}
