using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using NUnit.Framework;

namespace WixBuilderT4Lib.Tests
{
    /// <summary>
    /// Runs WixBuilderT4Lib.exe under Mono, with the inputs of Data/WixAutogen copied into a project directory.
    /// </summary>
    public class JobTests
    {
        string _projectDir;
        Dictionary<string, string> _env;

        [SetUp]
        public void SetUp()
        {
            _projectDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(_projectDir, "WixAutogen"));
            Directory.CreateDirectory(Path.Combine(_projectDir, "Integrity"));
            Directory.CreateDirectory(Path.Combine(_projectDir, "bin"));
            foreach (var file in Directory.GetFiles(Path.Combine(TestContext.CurrentContext.TestDirectory, "Data", "WixAutogen")))
                File.Copy(file, Path.Combine(_projectDir, "WixAutogen", Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(_projectDir, "bin", "readme.txt"), "readme");
            _env = new Dictionary<string, string>
            {
                { "SolutionDir", _projectDir + "/" }, { "ProjectDir", _projectDir }, { "Platform", "x64" },
                { "DistributeDemoKey", "false" }, { "RequestedLanguages", "en;ru" }, { "VendorName", "Vendor" },
                { "ProductName", "Product" }, { "NgpServiceName", "Svc" }, { "NgpServiceDisplayName", "Service" },
                { "NgpServiceDescription", "Server" }, { "CloudUrl", "http://127.0.0.1/" },
            };
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_projectDir, true);
        }

        int Run(out string output, params string[] args)
        {
            var exe = typeof(WixSources.WxsGenerator).Assembly.Location;
            var start = new ProcessStartInfo("mono", string.Join(" ", new[] { exe }.Concat(args).Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            foreach (var name in start.EnvironmentVariables.Keys.Cast<string>().Where(n => n.StartsWith("WIXBL_")).ToArray())
                start.EnvironmentVariables.Remove(name);
            foreach (var kv in _env)
                start.EnvironmentVariables["WIXBL_" + kv.Key] = kv.Value;
            using (var process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        string PathOf(string relativePath)
        {
            return Path.Combine(_projectDir, relativePath);
        }

        [Test]
        public void StripUtf8Bom_RewritesTheFileWithoutBom()
        {
            File.WriteAllText(PathOf("a.wxs"), "<Wix />", new UTF8Encoding(true));

            Assert.That(Run(out var output, "StripUtf8Bom", PathOf("a.wxs")), Is.EqualTo(0), output);
            Assert.That(File.ReadAllBytes(PathOf("a.wxs")), Is.EqualTo(Encoding.ASCII.GetBytes("<Wix />" + System.Environment.NewLine)));
        }

        [Test]
        public void GenerateNgpWxs_WritesTheWixSources()
        {
            Assert.That(Run(out var output, "GenerateNgpWxs"), Is.EqualTo(0), output);

            var files = File.ReadAllText(PathOf("WixAutogen/Files.wxs"));
            StringAssert.Contains("<File Id=\"FILE_Product.bin.Core_dll\" Source=\"$(var.SolutionDir)bin/Core.dll\" Vital=\"yes\" />", files);
            StringAssert.Contains("<RemoveFile Id=\"RM_Core_log\"", files);
            StringAssert.Contains("FILE_Product.bin.raft.Raft_exe", files);
            StringAssert.Contains("FILE_Product.readme_txt", files);
            StringAssert.DoesNotContain("Raft32", files);
            StringAssert.Contains("<?define ProgramFilesDir = \"ProgramFiles64Folder\"?>", File.ReadAllText(PathOf("WixAutogen/Properties.wxi")));
            StringAssert.Contains("<FeatureRef Id=\"FEATURE_SRV_server.raft\" />", File.ReadAllText(PathOf("WixAutogen/Features.wxs")));
            StringAssert.Contains("<ComponentRef Id=\"COMP_Product.bin.Core_dll\" />", File.ReadAllText(PathOf("WixAutogen/FeatureFiles.wxs")));
            var raftDir = XDocument.Load(PathOf("WixAutogen/Directories.wxs")).Descendants()
                                   .Single(e => (string)e.Attribute("Id") == "DIR_SRV_Product.bin.raft");
            Assert.That((string)raftDir.Parent.Attribute("Id"), Is.EqualTo("DIR_SRV_Product.bin"));
        }

        [Test]
        public void GenerateNgpIntegrity_WritesTheListsOfBinariesToSign()
        {
            Assert.That(Run(out var output, "GenerateNgpIntegrity"), Is.EqualTo(0), output);

            Assert.That(File.ReadAllLines(PathOf("Integrity/raft.list")), Is.EqualTo(new[] { PathOf("bin/Raft.exe") + "=bin/raft/Raft.exe" }));
            Assert.That(File.ReadAllLines(PathOf("Integrity/core-client.list")), Is.EqualTo(new[] { PathOf("bin/Core.dll") + "=bin/Core.dll" }));
        }

        [Test]
        public void UnknownCommand_ExitsWith1()
        {
            Assert.That(Run(out _, "GenerateMsi"), Is.EqualTo(1));
        }

        [Test]
        public void GenerateNgpWxs_ExitsWith2_WritingNothing_OnOrphanedTextOrMissingVariable()
        {
            File.WriteAllText(PathOf("WixAutogen/wix-additional-features.xml"),
                              "<AdditionalText><Tag Id=\"FEATURE_SRV_nosuch\" Location=\"AfterAutogen\" /></AdditionalText>");
            Assert.That(Run(out var output, "GenerateNgpWxs"), Is.EqualTo(2));
            StringAssert.Contains("orphaned", output);
            StringAssert.Contains("FEATURE_SRV_nosuch", output);
            Assert.That(File.Exists(PathOf("WixAutogen/Properties.wxi")), Is.False);

            _env.Remove("CloudUrl");
            Assert.That(Run(out output, "GenerateNgpWxs"), Is.EqualTo(2));
            StringAssert.Contains("WIXBL_CloudUrl not exists", output);
        }
    }
}
