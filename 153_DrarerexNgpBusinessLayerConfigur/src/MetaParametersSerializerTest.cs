/*
 * Checks that MetaParametersSerializer maps a property tagged with MetaParameter to a named
 * parameter and back. Serialize turns the nested Holder's BoolValue into an entry in Data, and
 * Deserialize writes a matching BOOL entry from a BoostVector of DetectorParams onto a new Holder.
 */
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using NUnit.Framework;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl_UnitTest
{
    [TestFixture]
    public class MetaParametersSerializerTest
    {
        private class Holder
        {
            [MetaParameter("BoolValue")]
            public bool BoolValue { get; set; }
        }

        [Test]
        public void SerializeTest()
        {
            var h = new Holder();
            h.BoolValue = true;
            var holderParameters = MetaParametersSerializer.Serialize(h);
            var bollValueDetParam = holderParameters.Data.FirstOrDefault(p => p.Name.Equals("BoolValue"));
            Assert.IsNotNull(bollValueDetParam);
            // A true bool is expected as the text "True", which is the form bool.ToString
            // produces.
            Assert.AreEqual("True", bollValueDetParam.Value);
        }

        [Test]
        public void DeserializeTest()
        {
            var h = new Holder();
            var holderParameters = new BoostVector<DetectorParams>(new DetectorParams("BoolValue", DetectorParams.typeEnum.BOOL, true, false));
            MetaParametersSerializer.Deserialize(holderParameters, h);
            Assert.AreEqual(true, h.BoolValue);
        }
    }
}
