/*
 * Holds the e-mail module settings that are read from and written to XML, each field under its own
 * element name. Mode and Ssl default to 1 and Port to 0. FillOffers publishes one offer for the
 * module.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;
using ConfiguratorInterface;

namespace NotificationConfigurators
{
	public class EMailModuleConfig : garvito.ngp.Common.Config.BoostConfig
	{
		[XmlElement(ElementName = "Mode")]
		public int Mode = 1;
		[XmlElement(ElementName = "Host")]
		public string Host = string.Empty;
		[XmlElement(ElementName = "Port")]
		public UInt16 Port = 0;
		[XmlElement(ElementName = "Login")]
		public string Login = string.Empty;
		[XmlElement(ElementName = "Password")]
		public string Password = string.Empty;
		[XmlElement(ElementName = "Ssl")]
		public int Ssl = 1;
		[XmlElement(ElementName = "Sertificate")]
		public string Sertificate = string.Empty;
		[XmlElement(ElementName = "Sender")]
		public string Sender = string.Empty;
		[XmlElement(ElementName = "Recipients")]
		public string Recipients = string.Empty;

		/// <summary>
		/// Appends one new EMailModule offer, labelled with displayName, to the caller's list. None
		/// of this config's field values are copied into the offer.
		/// </summary>
		public void FillOffers(IList<OfferBase> offers, IList<string> dependencies, string displayName)
		{
			Offers.EMailModule offer = new Offers.EMailModule();
			offer.friendly_name = displayName;
			offers.Add(offer);
		}
	}
}
