using Britetec.RcpPlus;
using NUnit.Framework;

namespace Devices.Tests
{
    public class RcpPlusTests
    {
        [Test]
        public void AutoDetectReplyIsReadInWireOrder()
        {
            byte[] reply =
            {
                0x00, 0x00, 0x00, 0x2A, 0x00, 0x00, 0x00, 0x07, 0x00, 0x07, 0x5F, 0x01, 0x02, 0x03, 0x05, 0x21,
                0x7F, 0x00, 0x00, 0x01, 0xFF, 0x00, 0x00, 0x00, 0x7F, 0x00, 0x00, 0xFE, 0x01, 0x02, 0x00, 0x00
            };
            var device = new AutoDetectResponseStruct();
            using (var stream = new RcpInputStream(reply))
                device.Unmarshal(stream);

            Assert.AreEqual(new object[] { 0x2Au, 7u, (byte)0x03, (byte)0x21, 0x7F000001u, 0xFF000000u, 0x7F0000FEu, (byte)2 },
                new object[] { device.magic, device.seq, device.HardwareAddress6, device.hardwareType, device.ip, device.subnet, device.gateway, device.connections });
            using (var shortReply = new RcpInputStream(new byte[31]))
                Assert.Throws<PacketSizeErrorException>(() => device.Unmarshal(shortReply));
        }
    }
}
