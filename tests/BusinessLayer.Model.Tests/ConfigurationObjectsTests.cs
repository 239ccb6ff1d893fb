using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// 028's settings objects as the client keeps them: a window arrangement saved without a screen is read back, and
    /// overlay texts edited on the copy a getter gives are kept apart from the stored ones until they are set.
    /// </summary>
    public class ConfigurationObjectsTests
    {
        [Test]
        public void FormArrangementSavedWithoutAScreenIsReadBack()
        {
            var arrangement = new FormArrangement { FormKind = ApplicationFormKind.Main, ScreenId = "", WindowState = FormWindowState.Normal,
                                                    Bounds = new RectangleF(0.1f, 0.2f, 0.5f, 0.5f) };
            using var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, arrangement);
            stream.Position = 0;

            var read = (FormArrangement)new BinaryFormatter().Deserialize(stream);

            Assert.That(read.Bounds, Is.EqualTo(arrangement.Bounds));
        }

        [Test]
        public void OverlayTextEditedOnACopyIsStoredOnlyWhenSet()
        {
            var storage = new CameraConfigurationStorage();
            var edited = storage.GetOverlayTextSettings("Camera1");
            edited.Texts["t1"] = "Entrance";

            Assert.That(storage.GetOverlayTextSettings("Camera1").Texts, Is.Empty);

            storage.SetOverlayTextSettings("Camera1", edited);
            edited.Texts["t1"] = "Exit";

            Assert.That(storage.GetOverlayTextSettings("Camera1").Texts["t1"], Is.EqualTo("Entrance"));
        }
    }
}
