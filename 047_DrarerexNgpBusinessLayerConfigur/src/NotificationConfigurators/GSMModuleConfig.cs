/*
 * Holds the GSM module settings for XML: serial port parameters that start from
 * SerialPortParams.Default, a vector of init strings, and a recipient stored under the element
 * "to". FillOffers appends one GSMModule offer named by displayName.
 */
using System.Collections.Generic;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;
using ConfiguratorInterface;

namespace NotificationConfigurators
{
	public class GSMModuleConfig : garvito.ngp.Common.Config.BoostConfig
	{
		[XmlElement]
		public SerialPortParams Serial = SerialPortParams.Default;
		[XmlElement(ElementName = "InitStrings")]
		public BoostVector<string> InitStrings = new BoostVector<string>();
		[XmlElement(ElementName = "to")]
		public string To = "";

		public void FillOffers(IList<OfferBase> offers, IList<string> dependencies, string displayName)
		{
			Offers.GSMModule offer = new Offers.GSMModule();
			offer.friendly_name = displayName;
			offers.Add(offer);
		}
	}
}
