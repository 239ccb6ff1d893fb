/*
 * Holds GSM module settings as XML elements, serial-port parameters and a vector of init strings
 * among them, and appends one Offers.GSMModule named by displayName to the offer list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

using ConfiguratorInterface;

namespace NotificationConfigurators
{
    public class GSMModuleConfig : BoostConfig
    {
        /// <summary>
        /// Stays at SerialPortParams.Default when the XML has no Serial element.
        /// </summary>
        [XmlElement]
        public SerialPortParams Serial = SerialPortParams.Default;
        [XmlElement( ElementName = "InitStrings" )]
        public BoostVector< string > InitStrings = new BoostVector< string >();
        /// <summary>
        /// Serialized under the lowercase element name "to".
        /// </summary>
        [XmlElement( ElementName = "to" )]
        public string To = "";
        public void FillOffers( IList<ConfiguratorInterface.OfferBase> offers, IList<string> dependencies, string displayName )
        {
            Offers.GSMModule newModule = new Offers.GSMModule();
            newModule.friendly_name = displayName;
            offers.Add( newModule );
        }
    }
}
