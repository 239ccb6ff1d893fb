/*
 * Holds a GSM modem notifier's settings read from XML: the recipient, serial port parameters,
 * whether to store SMS, an extra output channel and the strings sent to the modem.
 */
using System.Xml.Serialization;
using System.IO.Ports;

using garvito.ngp.Application;
using garvito.ngp.Common.Config;
using CommonNotification;

namespace NotificationManager
{
    public class GSMModuleConfig : BoostConfig
    {
        // куда слать
        [XmlElement(ElementName = "to")]
        public string To="";

        // серийный порт, к которому подключен 
        [XmlElement]
        public SerialPortParams Serial;

        [XmlElement]
        public bool StoreSMS;

        [XmlElement]
        public string OutputChannel;

        // строки, подаваемые на модем
        [XmlElement]
        public string[] InitStrings = new string[0];
    }
}
