using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using ConfiguratorInterface;
using DETECTOR_CONFIGURATOR;
using garvito.ngp.Common.Config;
using garvito.ru.MMSS;
using MMSTORAGE_CONFIGURATOR;
using NETWORK_CONF;
using NotificationConfigurators;
using NUnit.Framework;

namespace Configurators.Tests
{
    /// <summary>The network page of the MONITOR configurator: the transport it saves is one the media server knows.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class NetworkTransportTests
    {
        [TestCase("ETCP", null, "ETCP")]
        [TestCase("EUDP", null, "EUDP")]
        [TestCase("EMULTICAST", null, "EMULTICAST")]
        [TestCase("EMULTICAST", "ETCP", "ETCP")]
        public void SavedTransportIsATransportOfTheMediaServer(string stored, string chosen, string saved)
        {
            using (Form form = new Form())
            {
                NetworkControl control = new NetworkControl();
                form.Controls.Add(control);
                form.CreateControl();
                control.LoadConfiguration(new NetworkConfiguration { transport = stored });
                Assert.AreEqual(stored == "EMULTICAST", ((CheckBox)control.Controls.Find("cMulticast", true)[0]).Checked);
                if (chosen != null)
                    ((ComboBox)control.Controls.Find("cTransport", true)[0]).SelectedValue = chosen;
                NetworkConfiguration result = new NetworkConfiguration();
                control.SaveConfiguration(result);
                Assert.AreEqual(saved, result.transport);
                Assert.IsTrue(Enum.IsDefined(typeof(ENetworkTransport), result.transport));
            }
        }
    }

    /// <summary>How the storage configurator reads a volume file's header.</summary>
    [TestFixture]
    public class VolumeEstimateTests
    {
        private const long MiB = 1024 * 1024;

        [TestCase(MiB / 2, 0xFFFF0005u, 1u << 20, (ushort)0, ExpectedResult = 0L)]
        [TestCase(4 * MiB, 0x12345678u, 1u << 20, (ushort)0, ExpectedResult = 4 * MiB)]
        [TestCase(4 * MiB, 0xFFFF0005u, 3000u, (ushort)0, ExpectedResult = 4 * MiB)]
        [TestCase(4 * MiB, 0xFFFF0005u, 1u << 20, (ushort)0xFFF1, ExpectedResult = 0L)]
        public long SmallForeignMisshapenOrChildVolumesGiveNoBlocks(long size, uint signature, uint blockSize, ushort copyTag)
        {
            return StorageUtils.EstimateVolumeStatistics(Volume(size, signature, blockSize, copyTag, 0)).blockSize;
        }

        [Test]
        public void AVolumeIsCutIntoItsBlocks()
        {
            var statistics = StorageUtils.EstimateVolumeStatistics(Volume(4 * MiB, 0xFFFF0005u, 1u << 20, 0, 90));
            Assert.AreEqual(5, statistics.nVersion);
            Assert.AreEqual(4, statistics.blocksCount);
            Assert.AreEqual(MiB - 8 * 1024, statistics.blockUserSize);
            Assert.AreEqual((1024 - 8) * 1024 / 32, statistics.maxBlocksCount);
            Assert.AreEqual("19700101T000130.000000", statistics.ptFormatTime);
        }

        private static Stream Volume(long size, uint signature, uint blockSize, ushort copyTag, uint startTime)
        {
            MemoryStream volume = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(volume);
            writer.Write(signature);
            writer.Write(0u);
            writer.Write(blockSize);
            writer.Write(new byte[8]);
            writer.Write(copyTag);
            writer.Write(new byte[26]);
            writer.Write(0u);
            writer.Write(startTime);
            writer.Flush();
            volume.SetLength(size);
            volume.Position = 0;
            return volume;
        }
    }

    /// <summary>The mail notifier's settings as its configurator saves them.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MailSettingsTests
    {
        [Test]
        public void UnknownModeIsSavedAsSmtpAnySslAsOnAndRecipientsCommaSeparated()
        {
            OfferBase[] offers;
            EMailModuleConfig result = Save(new EMailModuleConfig { Mode = 5, Ssl = 2, Recipients = "a@x;b@y" }, null, out offers);
            Assert.AreEqual(0, result.Mode);
            Assert.AreEqual(1, result.Ssl);
            Assert.AreEqual("a@x,b@y", result.Recipients);
            Assert.IsInstanceOf<Offers.EMailModule>(offers[0]);
        }

        [Test]
        public void PortAtTheBoxMaximumIsSaved()
        {
            OfferBase[] offers;
            EMailModuleConfig result = Save(new EMailModuleConfig(), configurator =>
            {
                NumericUpDown port = (NumericUpDown)configurator.Controls.Find("Port", true)[0];
                port.Value = port.Maximum;
            }, out offers);
            Assert.AreEqual(65535, result.Port);
        }

        /// <summary>
        /// Loads <paramref name="loaded"/> into the configurator, lets <paramref name="edit"/> (if any) change its
        /// controls, saves it and reads the saved configuration back.
        /// </summary>
        private static EMailModuleConfig Save(EMailModuleConfig loaded, Action<Control> edit, out OfferBase[] offers)
        {
            MemoryStream stored = new MemoryStream();
            loaded.Serialize(stored);
            stored.Position = 0;
            using (IConfigurator configurator = new MailNotifierConfigurator(null, "hosts/H/EMailModule.1"))
            {
                configurator.LoadConfiguration(stored);
                if (edit != null)
                    edit((Control)configurator);
                MemoryStream saved = new MemoryStream();
                string[] dependencies;
                Dictionary<string, int> features;
                configurator.SaveConfiguration(saved, out dependencies, out offers, out features);
                saved.Position = 0;
                return BoostConfig.Deserialize<EMailModuleConfig>(saved);
            }
        }
    }

    /// <summary>A detector parameter of the storage and detector configurators, saved and read back.</summary>
    [TestFixture]
    public class DetectorParameterTests
    {
        [TestCase(DetectorParams.typeEnum.POLYLINE)]
        [TestCase(DetectorParams.typeEnum.IMAGEMASK)]
        [TestCase(DetectorParams.typeEnum.RECTANGLE)]
        public void ParameterKeepsItsTypeWhenSavedAndReadBack(DetectorParams.typeEnum type)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DetectorParams));
            StringWriter saved = new StringWriter();
            serializer.Serialize(saved, new DetectorParams("zone", type, "0,0;10,10"));
            DetectorParams read = (DetectorParams)serializer.Deserialize(new StringReader(saved.ToString()));
            Assert.AreEqual(type, read.Type);
            Assert.AreEqual("0,0;10,10", read.Value);
        }
    }

    /// <summary>The drop-down list of a video channel's string property in the media server's configurator.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class StringsetEditorTests
    {
        [Test]
        public void UnlistedValueIsKeptWhenTheListClosesWithoutAPick()
        {
            var closedWithoutAPick = new EditorService();
            Assert.AreEqual("SECAM", new MMSS_CONF_GUI.TvStandardEditor().EditValue(closedWithoutAPick, closedWithoutAPick, "SECAM"));
        }

        private class EditorService : System.Windows.Forms.Design.IWindowsFormsEditorService, System.ComponentModel.ITypeDescriptorContext
        {
            public object GetService(Type serviceType) => serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
            public void DropDownControl(Control control) { }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public System.ComponentModel.IContainer Container => null;
            public object Instance => null;
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
        }
    }
}
