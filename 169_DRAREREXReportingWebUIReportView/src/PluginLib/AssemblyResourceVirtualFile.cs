/*
 * Serves a resource embedded in an assembly from the bin directory as an ASP.NET virtual file. The
 * app-relative path is split on slashes. Segment 2 names the assembly file and segment 3 the
 * manifest resource, so "~/x/Lib.dll/Res.txt" opens Res.txt from bin/Lib.dll.
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.Reflection;
using System.IO;
using System.Web.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.PluginLib
{
    public class AssemblyResourceVirtualFile : VirtualFile
    {
        private string _path;

        public AssemblyResourceVirtualFile(string virtualPath)
            : base(virtualPath)
        {
            _path = VirtualPathUtility.ToAppRelative(virtualPath);
        }

        public override Stream Open()
        {
            string[] v = _path.Split('/');
            string assemblyName = v[2];
            string resourceName = v[3];
            assemblyName = Path.Combine(HttpRuntime.BinDirectory, assemblyName);
            byte[] b = File.ReadAllBytes(assemblyName);
            // Every Open reads the file and loads the assembly again from those bytes.
            // GetManifestResourceStream returns null when the resource name is not found.
            Assembly asm = Assembly.Load(b);
            if (asm != null)
            {
                return asm.GetManifestResourceStream(resourceName);
            }

            return null;
        }

    }
}
