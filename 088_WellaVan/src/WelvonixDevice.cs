/*
 * Defines the connect, read, write, busy-state and send/receive event contract that concrete
 * devices such as Welvonix_USB_Device implement.
 */
using System.Collections.Generic;

namespace WellaVan
{
    public abstract class WelvonixDevice
    {
        public abstract event OnDataReceivedEventHandler OnDataReceived;

        public abstract event OnDataSendEventHandler OnDataSend;

        public abstract bool Connect();
        public abstract bool Disconnect();

        public abstract bool IsConnected { get; }
        public abstract bool IsBusy { get; }


        public abstract void Write(List<byte> Data);
        public abstract List<byte> Read();
    }
}
