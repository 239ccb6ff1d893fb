/*
 * Loads device description files into a DeviceInfoRepository and checks the parsed device types.
 * Each test starts from a new repository that already holds the Trezor file, and
 * ParseAxisGroupsP1346 registers the Axis file on top of it. ParseRefusesHigherRepositoryVersion
 * builds its own repository from inline XML. The tests walk from DeviceTypes to DeviceNodes and
 * then to Children, checking counts, limits, events and visualisations. Many checks read entries
 * by position with ElementAt, so they also fix the order in which the parser keeps elements from
 * the files.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser_UnitTest.DeviceInfo
{
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
    using NUnit.Framework;

    [TestFixture]
    public class ParserImplTest
    {
        /// <summary>
        /// These names are relative paths passed straight to File.OpenRead, so they resolve against
        /// the process working directory and the files must be there when the tests run.
        /// </summary>
        private const string REP_FILE_NAME_TREZOR = "Ipint.Trezor.rep";
        private const string REP_FILE_NAME_AXIS = "Ipint.Axis.rep";
        /// <summary>
        /// These identify one Axis entry: the model with this name and firmware, its video source
        /// unit, a property group on that unit and the property name used to build an expected
        /// display value.
        /// </summary>
        private const string VIDEO_SOURCE_NAME = "video_source_p1346";
        private const string GROUP_NAME = "propGroup1VideoSource";
        private const string PROPERTY_NAME = "imageMirror";
        private const string MODEL_NAME = "P1346";
        private const string FIRMWARE = "5.40.9.5";

        /// <summary>
        /// Replaced in every SetUp. A test that needs a repository without the Trezor type creates
        /// its own.
        /// </summary>
        private DeviceInfoRepository _repository;

        /// <summary>
        /// Runs before each test, so every test gets a new repository holding the Trezor file and no
        /// test depends on another test's state.
        /// </summary>
        [SetUp]
        public void InitRepository()
        {
            _repository = new DeviceInfoRepository();
            initFile(REP_FILE_NAME_TREZOR);
        }

        /// <summary>
        /// The using block disposes the stream as soon as RegisterDeviceInfo returns. A second call
        /// registers another file into the same repository instance.
        /// </summary>
        private void initFile(string fileName)
        {
            using (var fs = File.OpenRead(fileName))
            {
                _repository.RegisterDeviceInfo(fs);
            }
        }

        [Test]
        public void ParseAxisGroupsP1346()
        {
            // After this call the repository may hold types from both files. The lookup by model
            // name and firmware selects the Axis one. First throws InvalidOperationException when
            // nothing matches, so the IsNotNull check only catches a null element.
            initFile(REP_FILE_NAME_AXIS);
            Assert.AreNotEqual(0, _repository.DeviceTypes.Count());
            var deviceType = _repository.DeviceTypes.First(d => d.Models.Exists(m => m.Name == MODEL_NAME && m.Firmware == FIRMWARE));
            Assert.IsNotNull(deviceType);

            // The cast assumes the matched device type is a RootUnitType and throws
            // InvalidCastException if it is not. The unit is looked up by the category
            // "videoSource" and its id.
            var unitType = ((RootUnitType)deviceType).FindUnitType("videoSource", VIDEO_SOURCE_NAME);
            Assert.IsNotNull(unitType);
            var unitProperty = unitType.FindProperty(GROUP_NAME);
            Assert.IsNotNull(unitProperty);
            Assert.AreEqual(5, unitProperty.Values.Length);

            // Builds "video_source_p1346/imageMirror", the unit id and property name joined by a
            // slash.
            var expected = string.Join("/", new[] { VIDEO_SOURCE_NAME, PROPERTY_NAME });
            // FindIndex returns -1 when no value matches, so a missing value fails as -1 against
            // 2. The expected index 2 makes the entry the third of the five values.
            Assert.AreEqual(2, unitProperty.Values.ToList().FindIndex(p => p.DisplayValue == expected));  // order expected!
        }

        [Test]
        public void GetDeviceTypeByModel()
        {
            // B04 is the single model in the Trezor file, as ParseUnitTrezorTree confirms.
            var trezor = _repository.GetDeviceType("Trezor", new System.Version("3.0.0"), "B04");
            Assert.IsNotNull(trezor);
            // Under another driver the model still leads to the one type that lists it.
            Assert.AreSame(trezor, _repository.GetDeviceType("Other", new System.Version("1.0"), "B04"));
            // An unknown model is expected to give null rather than throw.
            Assert.IsNull(_repository.GetDeviceType("Trezor", new System.Version("3.0.0"), "B05"));
        }

        [Test]
        public void ParseRefusesHigherRepositoryVersion()
        {
            var repository = new DeviceInfoRepository();
            // The inline XML declares repository version 4 with a Trezor driver 4.0.0 and model
            // B05. Registering it is expected to return normally while adding no device type.
            var xml = "<repository version=\"4\"><driver name=\"Trezor\" version=\"4.0.0\"><device><model><brand>Trezor</brand><name>B05</name></model></device></driver></repository>";
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
            {
                repository.RegisterDeviceInfo(stream);
            }
            // A fresh repository is used so that the Trezor type added by SetUp does not count
            // here.
            Assert.AreEqual(0, repository.DeviceTypes.Count());
        }

        [Test]
        public void ParseUnitTrezorTree()
        {
            // Only the Trezor file is loaded in this test, so exactly one type is expected.
            Assert.AreEqual(1, _repository.DeviceTypes.Count());
            var deviceType = _repository.DeviceTypes.First();
            Assert.AreEqual(1, deviceType.Models.Count);
            Assert.IsTrue(deviceType.HasCredentials);

            var apiModel = deviceType.Models.First();
            Assert.AreEqual("Trezor", apiModel.Vendor);
            Assert.AreEqual("B04", apiModel.Name);

            Assert.AreEqual(2, deviceType.DeviceNodes.Count);

            var busRs48501 = deviceType.DeviceNodes.ElementAtOrDefault(0);
            // The arguments are id, minimum, default, maximum and child count. The first bus
            // allows 0 to uint.MaxValue (4294967295) instances, defaults to 0 and has one
            // controller.
            checkUnit(busRs48501, "busRS485", 0, 0, uint.MaxValue, 1);
            var controllerTrezorB04017 = busRs48501.Children.ElementAtOrDefault(0);
            checkUnit(controllerTrezorB04017, "controllerTrezorB04", 0, 0, 255, 1);
            var channelTrezorB04019 = controllerTrezorB04017.Children.ElementAtOrDefault(0);
            checkUnit(channelTrezorB04019, "channelTrezorB04", 2, 2, 4, 0);

            var busRs48502 = deviceType.DeviceNodes.ElementAtOrDefault(1);
            // The second bus has the same id but different limits (default 1, maximum 100) and two
            // controllers. This shows the limits belong to each node, not to the id.
            checkUnit(busRs48502, "busRS485", 0, 1, 100, 2);
            var controllerTrezorB04028 = busRs48502.Children.ElementAtOrDefault(0);
            checkUnit(controllerTrezorB04028, "controllerTrezorB04", 2, 2, 255, 1);
            var channelTrezorB04030 = controllerTrezorB04028.Children.ElementAtOrDefault(0);
            checkUnit(channelTrezorB04030, "channelTrezorB04", 3, 3, 3, 0);
            var controllerTrezorB04033 = busRs48502.Children.ElementAtOrDefault(1);
            checkUnit(controllerTrezorB04033, "controllerTrezorB04", 0, 0, 255, 0);
        }

        // ReSharper disable once TooManyArguments
        private void checkUnit(DeviceNodeType node, string name, uint min, uint def, uint max, uint count)
        {
            // Checked first so that a missing node from ElementAtOrDefault fails as an assertion
            // instead of a NullReferenceException in the casts below.
            Assert.IsNotNull(node);
            // Id, MinCount and MaxCount need a cast to UnitType, while DefaultCount and Children
            // are read from DeviceNodeType itself.
            Assert.AreEqual(name, ((UnitType)node).Id);
            Assert.AreEqual(min, ((UnitType)node).MinCount);
            Assert.AreEqual(def, node.DefaultCount);
            Assert.AreEqual(max, ((UnitType)node).MaxCount);
            Assert.AreEqual(count, node.Children.Count);
        }

        [Test]
        public void ParseUnitTrezorEvents()
        {
            var deviceType = _repository.DeviceTypes.FirstOrDefault();
            Assert.IsNotNull(deviceType);

            // First by id returns the first of the two busRS485 nodes, the one with a single
            // controller.
            var busRs48501030 = deviceType.DeviceNodes.First(u => ((UnitType)u).Id == "busRS485");
            Assert.IsNotNull(busRs48501030);
            Assert.AreEqual(1, busRs48501030.Events.Count());
            Assert.AreEqual("failure", busRs48501030.Events.ElementAt(0).EventId);

            var controllerTrezorB04017 = busRs48501030.Children.First(u => ((UnitType)u).Id == "controllerTrezorB04");
            Assert.IsNotNull(controllerTrezorB04017);
            // The event order is checked by position, so the parser must keep the order in which
            // the events appear in the file.
            Assert.AreEqual(2, controllerTrezorB04017.Events.Count());
            Assert.AreEqual("failure", controllerTrezorB04017.Events.ElementAt(0).EventId);
            Assert.AreEqual("opened", controllerTrezorB04017.Events.ElementAt(1).EventId);

            var channelTrezorB04019 = controllerTrezorB04017.Children.First(u => ((UnitType)u).Id == "channelTrezorB04");
            Assert.IsNotNull(channelTrezorB04019);
            Assert.AreEqual(5, channelTrezorB04019.Events.Count());
            Assert.AreEqual("alarm", channelTrezorB04019.Events.ElementAt(0).EventId);
            Assert.AreEqual("disabled", channelTrezorB04019.Events.ElementAt(1).EventId);
            Assert.AreEqual("failure", channelTrezorB04019.Events.ElementAt(2).EventId);
            Assert.AreEqual("cableBreak", channelTrezorB04019.Events.ElementAt(3).EventId);
            Assert.AreEqual("cableShortCut", channelTrezorB04019.Events.ElementAt(4).EventId);
        }

        [Test]
        public void ParseUnitTrezorVisualization()
        {
            var deviceType = _repository.DeviceTypes.FirstOrDefault();
            Assert.IsNotNull(deviceType);

            var busRs48501 = deviceType.DeviceNodes.First(u => ((UnitType)u).Id == "busRS485");
            Assert.IsNotNull(busRs48501);
            Assert.AreEqual(1, busRs48501.Visualisations.Count);
            Assert.IsNotNull(busRs48501.DefaultVisualisation);
            Assert.AreEqual("busVisualisation", ((UnitType)busRs48501.Visualisations.ElementAt(0)).Id);
            // AreSame requires the default to be the very instance held in the list, not an equal
            // copy.
            Assert.AreSame(busRs48501.DefaultVisualisation, busRs48501.Visualisations.ElementAt(0));

            var controllerTrezorB04017 = busRs48501.Children.First(u => ((UnitType)u).Id == "controllerTrezorB04");
            Assert.IsNotNull(controllerTrezorB04017);
            Assert.AreEqual(1, controllerTrezorB04017.Visualisations.Count);
            Assert.IsNotNull(controllerTrezorB04017.DefaultVisualisation);
            Assert.AreEqual("controllerVisualisation", ((UnitType)controllerTrezorB04017.Visualisations.ElementAt(0)).Id);
            Assert.AreSame(controllerTrezorB04017.DefaultVisualisation, controllerTrezorB04017.Visualisations.ElementAt(0));

            var channelTrezorB04019 = controllerTrezorB04017.Children.First(u => ((UnitType)u).Id == "channelTrezorB04");
            Assert.IsNotNull(channelTrezorB04019);
            Assert.AreEqual(2, channelTrezorB04019.Visualisations.Count);
            Assert.IsNotNull(channelTrezorB04019.DefaultVisualisation);
            Assert.AreEqual("channelVisualisationTripwire", ((UnitType)channelTrezorB04019.Visualisations.ElementAt(0)).Id);
            Assert.AreEqual("channelVisualisationIcon", ((UnitType)channelTrezorB04019.Visualisations.ElementAt(1)).Id);
            // The channel's default is its second visualisation, the icon, so the default is not
            // simply the first entry.
            Assert.AreSame(channelTrezorB04019.DefaultVisualisation, channelTrezorB04019.Visualisations.ElementAt(1));
            Assert.AreEqual(EVisualizationTypes.Polyline, channelTrezorB04019.Visualisations.ElementAt(0).Type);
            // The polyline's elements are keyed by event id. For "failure" it expects alpha 128
            // with full red (half-transparent red), width 4, dashed style and Warning processing.
            Assert.AreEqual(Color.FromArgb(128, 255, 0, 0), channelTrezorB04019.Visualisations[0].Elements["failure"].Color);
            Assert.AreEqual(4, channelTrezorB04019.Visualisations[0].Elements["failure"].Width);
            Assert.AreEqual(EPolylineStyles.Dash, channelTrezorB04019.Visualisations[0].Elements["failure"].Style);
            Assert.AreEqual(EProcessingTypes.Warning, channelTrezorB04019.Visualisations[0].Elements["failure"].ProcessingType);
        }
    }
}
