/*
 * Holds e-mail module settings as public fields that XmlSerializer maps to the named elements, and
 * turns the configuration into an offer: FillOffers appends one new Offers.EMailModule, labelled
 * with the given display name, to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ConfiguratorInterface;
using garvito.ngp.Common.Config;

namespace NotificationConfigurators
{
    public class EMailModuleConfig : BoostConfig
    {
        /// <summary>
        /// The field initializers are the defaults kept when the XML has no matching element, so
        /// Mode and Ssl start at 1, Port at 0 and the strings empty.
        /// </summary>
        [XmlElement(ElementName = "Mode")]
        public int Mode = 1;
        [XmlElement(ElementName = "Host")]
        public string Host = String.Empty;
        [XmlElement(ElementName = "Port")]
        public ushort Port = 0;
        [XmlElement(ElementName = "Login")]
        public string Login = String.Empty;
        [XmlElement(ElementName = "Password")]
        public string Password = String.Empty;
        [XmlElement(ElementName = "Ssl")]
        public int Ssl = 1;
        [XmlElement(ElementName = "Sertificate")]
        public string Sertificate = String.Empty;
        [XmlElement(ElementName = "Sender")]
        public string Sender = String.Empty;
        [XmlElement(ElementName = "Recipients")]
        public string Recipients = String.Empty;

        /// <summary>
        /// Only displayName reaches the new offer; none of the settings above are copied into it.
        /// </summary>
        public void FillOffers( IList<OfferBase> offers, IList<string> dependencies, string displayName )
        {
            Offers.EMailModule newModule = new Offers.EMailModule();
            newModule.friendly_name = displayName;
            offers.Add( newModule );
        }
    }
}
