/*
 * Reads the OpenGL version string through an OpenTK GLControl and writes it to OpenGLVersion.txt
 * in the report folder. It returns true, and any exception from creating the control or writing
 * the file propagates.
 */
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CollectOpenGlVersion : AbstractOperation
    {
        public CollectOpenGlVersion()
        {
            Description = StringResources.CollectOpenGLVersion_Desc;
        }

        protected override bool ExecuteOperation()
        {
            using (GLControl control = new GLControl())
            {
                // GL.GetString needs an OpenGL context, which the control creates once its handle
                // exists, so CreateControl must come before the query.
                control.CreateControl();
                var version = GL.GetString(StringName.Version);
                File.WriteAllText(Path.Combine(Locations.ReportFolder, "OpenGLVersion.txt"), version);

                return true;
            }
        }
    }
}
