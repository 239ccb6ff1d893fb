using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using NUnit.Framework;
using omg.org.CORBA;
using omg.org.CosNaming.NamingContext_package;

namespace Corba.Tests
{
    /// <summary>The rules of garvito.ngp.Common, and the IDL types, that the CORBA jobs rest on.</summary>
    [TestFixture]
    public class CommonTests
    {
        public class SampleConfig : BoostConfig
        {
            [XmlElement("host")]
            public string host = "";

            [XmlElement("sources")]
            public BoostVector<string> sources = new BoostVector<string>();

            [XmlElement("names")]
            public BoostMap<int, string> names = new BoostMap<int, string>();
        }

        [Test]
        public void ObjectNamesAndCosNamesConvertBothWays()
        {
            ObjectName name = ObjectName.Parse("hosts/pc1/DeviceIpint.3/SourceEndpoint.video:0:0");
            Assert.AreEqual(ENameType.NameTypeObject, name.NameType);
            Assert.AreEqual("pc1", name.ObjectParent);
            Assert.AreEqual("DeviceIpint.3", name.ObjectTypeDotId);
            Assert.AreEqual("video:0:0", name.AccessPointId);
            Assert.AreEqual("hosts/pc1/DeviceIpint.3", name.FederalApplicationName);
            Assert.AreEqual("hosts/pc1/DeviceIpint.3/EventSupplier", name.ReplaceAccessPoint("EventSupplier").ToString());
            Assert.AreEqual(ENameType.AccessPointRelative, ObjectName.Parse("DeviceIpint.3/EventSupplier").NameType);
            Assert.AreEqual("hosts/pc2/T.n", NamesConverter.Qualify("T.n", "pc2"));
            Assert.AreEqual("T.n", NamesConverter.Unqualify("hosts/pc2/T.n"));

            var cosName = CorbaHelpers.StringToCosName(@"hosts/a\.b/T.n");
            Assert.AreEqual("a.b", cosName[1].id);
            Assert.AreEqual("n", cosName[2].kind);
            Assert.AreEqual(@"hosts/a\.b/T.n", CorbaHelpers.CosNameToString(cosName));
        }

        [Test]
        public void BoostConfigIsWrittenAsBoostArchiveAndReadBack()
        {
            SampleConfig config = new SampleConfig { host = "pc1", version = "6" };
            config.sources.Add("a");
            config.sources.Add("");
            config.names.Add(7, "seven");
            MemoryStream stream = new MemoryStream();
            config.Serialize(stream);

            string xml = Encoding.UTF8.GetString(stream.ToArray());
            StringAssert.Contains("<boost_serialization signature=\"serialization::archive\"", xml);
            StringAssert.Contains("version=\"6\"", xml);
            StringAssert.Contains("<count>2</count>", xml);

            stream.Position = 0;
            Assert.AreEqual("6", BoostConfig.DeserializeVersion(stream));
            stream.Position = 0;
            SampleConfig read = BoostConfig.Deserialize<SampleConfig>(stream);
            Assert.AreEqual("pc1", read.host);
            CollectionAssert.AreEqual(new[] { "a", "" }, read.sources.Data);
            Assert.AreEqual("seven", read.names[7]);
            Assert.AreEqual("6", read.version);
        }

        [Test]
        public void RobustReacquiresOnceAfterLostObjectButNotAfterUserException()
        {
            int acquired = 0;
            Robust<object> robust = new Robust<object>(() => ++acquired);
            int calls = 0;
            Exception reported = null;
            robust.ExecuteMethod(o => { if (++calls == 1) throw new TRANSIENT(0, CompletionStatus.Completed_No, null); });
            Assert.AreEqual(2, acquired, "a lost object is acquired again and the call repeated");

            robust.ExecuteMethod(o => { throw new TRANSIENT(0, CompletionStatus.Completed_No, null); }, e => reported = e);
            Assert.IsInstanceOf<TRANSIENT>(reported, "a second failure goes to the handler");

            acquired = 0;
            reported = null;
            robust.ExecuteMethod(o => { throw new NotEmpty(); }, e => reported = e);
            Assert.IsInstanceOf<NotEmpty>(reported);
            Assert.AreEqual(1, acquired, "an IDL user exception is the object's answer and keeps it");
        }

        // A double property's limits go out in PropertyDesc.value_limits, an any: the interval's bounds are IDL doubles.
        [Test]
        public void DoubleIntervalLimitsGoOutWithDoubleBounds()
        {
            Any limits = new Any(new garvito.ru.InfraServer.StructuredConfig.Limits.IntervalDouble { low = 1, high = 10 });
            Assert.AreEqual(TCKind.tk_double, limits.Type.member_type(0).kind());
            Assert.AreEqual(TCKind.tk_double, limits.Type.member_type(1).kind());
        }
    }
}
