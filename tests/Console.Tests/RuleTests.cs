using System;
using System.Globalization;
using System.IO;
using System.Threading;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using GuiClient;
using NUnit.Framework;

namespace Console.Tests
{
    /// <summary>The conversion of meta configurations between the configuration repository's two forms.</summary>
    [TestFixture]
    public class MetaConfigConversionTests
    {
        [TestCase(StartupType.ST_AUTOMATIC, EStartupType.START_AUTO)]
        [TestCase(StartupType.ST_MANUAL, EStartupType.START_MANUAL)]
        [TestCase(StartupType.ST_DELETED, EStartupType.START_DISABLED)]
        public void StartupTypeOtherThanAutomaticOrManualBecomesDisabled(StartupType old, EStartupType converted)
        {
            MetaConfig meta = new MetaConfig { eStartupType = old, name = new FriendlyName("%r [%i]", "%s (%p)") };
            SMetaConfig result = new SMetaConfig();
            Converter.Convert(meta, ref result);
            Assert.AreEqual(converted, result.StartupType);
            Assert.AreEqual("%s (%p)", result.FriendlyName.LongForm);

            MetaConfig back = new MetaConfig();
            Converter.Convert(result, ref back);
            Assert.AreEqual(old == StartupType.ST_DELETED ? StartupType.ST_DISABLED : old, back.eStartupType);
        }

        [Test]
        public void MissingLicensedFeaturesLeaveTheTargetsOwn()
        {
            garvito.ru.InfraServer._New.SLicensedFeature[] own = { new garvito.ru.InfraServer._New.SLicensedFeature("Camera", 2) };
            SMetaConfig result = new SMetaConfig { LicensedFeatures = own };
            Converter.Convert(new MetaConfig(), ref result);
            Assert.AreSame(own, result.LicensedFeatures);
        }
    }

    /// <summary>The console's command line and language.</summary>
    [TestFixture]
    public class ClientEnvironmentTests
    {
        private CultureInfo _culture;

        [SetUp]
        public void UseARussianDesktop()
        {
            _culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
        }

        [TearDown]
        public void RestoreCulture()
        {
            Thread.CurrentThread.CurrentUICulture = _culture;
        }

        [Test]
        public void PathOptionsAreTakenAgainstTheCurrentFolderAndOtherArgumentsIgnored()
        {
            ClientEnvironment env = new ClientEnvironment("ManagementConsole",
                new[] { "--preload=lib/a.dll", "--search-path=/opt/plugins", "--preload", "other" });
            CollectionAssert.AreEqual(new[] { Path.Combine(Environment.CurrentDirectory, "lib/a.dll") }, env.PreloadAssemblies);
            CollectionAssert.AreEqual(new[] { "/opt/plugins" }, env.AssemblySearchPath);
        }

        [Test]
        public void DefaultLanguageIsTheUserCulturesLanguage()
        {
            Assert.AreEqual("ru", new ClientEnvironment("ManagementConsole", new string[0]).Language);
        }
    }
}
