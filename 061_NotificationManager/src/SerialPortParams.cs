/*
 * Describes a serial port's settings and builds an unopened SerialPort from them.
 */
using System.IO.Ports;
using System.Xml.Serialization;

using garvito.ngp.Application;
using garvito.ngp.Common.Config;
using garvito.ru.NotificationService;
using CommonNotification;
using garvito.ngp.Common;

namespace NotificationManager
{
    public struct SerialPortParams
    {
        public string PortName;
        public int BaudRate;
        public int DataBits;
        public StopBits StopBits;
        public Parity Parity;

        // эта часть, очевидно, требуется драйверу преобразователя
        public Handshake Handshake;
        public bool DtrEnable;
        public bool RtsEnable;

        public SerialPort CreatePort()
        {
            SerialPort result =
                new SerialPort(PortName, BaudRate, Parity, DataBits, StopBits);
            result.Handshake = Handshake;
            result.DtrEnable = DtrEnable;
            // The RtsEnable field is not read here. RTS is turned on for every handshake mode
            // except the two RTS-based ones, where the handshake drives that line. For example,
            // Handshake.None gives RtsEnable true.
            if (Handshake != Handshake.RequestToSend && Handshake != Handshake.RequestToSendXOnXOff)
            {
                result.RtsEnable = true;
            }
            return result;
        }
    }
}
