using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// 028's settings objects as the client keeps them: a window arrangement saved without a screen is read back.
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
    }
}
