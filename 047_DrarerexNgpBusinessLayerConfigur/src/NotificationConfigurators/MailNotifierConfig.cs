/*
 * XML-serialisable mail notifier settings: SMTP host, port (25 by default), credentials, sender,
 * recipient and SSL options, all defaulting to empty or off.
 */
using System.Collections.Generic;
using ConfiguratorInterface;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;
using Offers;

namespace NotificationConfigurators
{
    public class MailNotifierConfig : BoostConfig
    {
        [XmlElement(ElementName = "ssl")]
        public bool bUseSSL = false;
        [XmlElement(ElementName = "checkServerCertificate")]
        public bool bCheckServerCertificate = false;

        /// <summary>
        /// Dependencies are left untouched; the notifier registers exactly one event-consumer
        /// offer, for the notification message interface.
        /// </summary>
        public void FillOffers(IList<OfferBase> offers, IList<string> dependencies)
        {
            offers.Add(new Offers.EventConsumer(false, false, new string[] { "IDL:garvito.ru/NotificationService/NotificationMessage:1.0" }));
        }

        [XmlElement(ElementName = "host")]
        public string sHost = "";
        [XmlElement(ElementName = "port")]
        public int nPort = 25;
        [XmlElement(ElementName = "user")]
        public string sUser = "";
        [XmlElement(ElementName = "password")]
        public string sPassword = "";
        [XmlElement(ElementName = "from")]
        public string sFrom = "";
        [XmlElement(ElementName = "to")]
        public string sTo = "";
    }
}
