using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.CmdTool;
using DRAREREX.Application.PackageInstall;
using DRAREREX.Application.TrayTool;
using DRAREREX.Framework.UI.LocalizableResources;
using NUnit.Framework;

namespace Tools3.Tests
{
    public class ToolsTests
    {
        [Test]
        public void CmdToolUserConfigSetIsReadBackAndBadInputFails()
        {
            using (var tool = new ToolProcess())
            {
                Assert.That(tool.Run(typeof(Program), out _, "userconfig", "set", "CultureName", "de-DE"), Is.EqualTo(0));
                Assert.That(tool.Run(typeof(Program), out string output, "userconfig", "GET", "CultureName"), Is.EqualTo(0));
                Assert.That(output, Does.Contain("CultureName=de-DE"));

                Assert.That(tool.Run(typeof(Program), out _, "userconfig", "set", "CultureName"), Is.EqualTo(1));
                Assert.That(tool.Run(typeof(Program), out _, "userconfig", "get", "Theme"), Is.EqualTo(1));
                Assert.That(tool.Run(typeof(Program), out _, "userconfig", "list", "CultureName"), Is.EqualTo(1));
            }
        }

        [Test]
        public void CmdToolWatermarkOfAFileWithoutWatermarkIsNotVerified()
        {
            using (var tool = new ToolProcess())
            {
                string file = Path.Combine(tool.Dir, "plain.avi");
                File.WriteAllBytes(file, new byte[64]);
                Assert.That(tool.Run(typeof(Program), out _, "--watermark", "\"" + file + "\""), Is.Not.EqualTo(0));
                Assert.That(tool.Run(typeof(Program), out string output), Is.EqualTo(0));
                Assert.That(output, Does.Contain("Do nothing"));
            }
        }

        [Test]
        public void PackageInstallRemovesTheDownloadedPackageAfterTheInstallerRun()
        {
            using (var tool = new ToolProcess())
            {
                string package = Path.Combine(tool.Dir, "client package.msi");
                File.WriteAllText(package, "package");
                Assert.That(tool.Run(typeof(ProgressWindow), out _, "\"" + package + "\""), Is.EqualTo(0));
                Assert.That(File.Exists(package), Is.False);
            }
        }

        [Test, Apartment(ApartmentState.STA)]
        public void TrayMenuOffersEveryCommandAndNoSelfDiagnosticsWithoutItsService()
        {
            using (var form = new TrayForm())
            {
                var menu = (ContextMenuStrip)typeof(TrayForm).GetField("_trayMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.That(menu.Items.OfType<ToolStripMenuItem>().Select(item => item.Text), Is.EqualTo(new[]
                {
                    StringResources.TrayTool_GUIFormat("IntellectX"), StringResources.TrayTool_SystemSettings,
                    StringResources.TrayTool_Activate, StringResources.TrayTool_BackupRestore, StringResources.TrayTool_Logs,
                    StringResources.TrayTool_StartSelfDiagnostic, StringResources.TrayTool_Start, StringResources.TrayTool_Stop
                }));
                Assert.That(menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == StringResources.TrayTool_StartSelfDiagnostic).Enabled, Is.False);
            }
        }

        [Test]
        public void NvmpLayoutPlacesAViewInsetByTwoPixels()
        {
            var managerType = Assembly.Load("NVMP").GetType("NVMP.LayoutManager");
            object manager = System.Activator.CreateInstance(managerType, true);
            object position = managerType.GetMethod("GetViewGeometry").Invoke(manager, new object[] { 1, 3, 800, 600 });
            Assert.That(new[] { "x", "y", "w", "h" }.Select(name => position.GetType().GetField(name).GetValue(position)), Is.EqualTo(new[] { 402, 302, 398, 298 }));
            Assert.That(managerType.GetMethod("IsViewEnabled").Invoke(manager, new object[] { 2, 6 }), Is.False);
            Assert.That(managerType.GetMethod("GetViewCount").Invoke(manager, new object[] { 8 }), Is.EqualTo(0));
        }
    }
}
