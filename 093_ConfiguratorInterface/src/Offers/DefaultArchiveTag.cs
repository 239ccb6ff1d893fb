/*
 * Declares a source endpoint offer named DefaultArchiveTag. Alongside its id it holds one
 * reference property, archive, which is empty unless given.
 */
namespace Offers
{
	[ConfiguratorInterface.Offer("IDL:garvito.ru/MMSS/SourceEndpoint:1.0", Name = "DefaultArchiveTag", InterfaceName = "SourceEndpoint")]
	public class DefaultArchiveTag : ConfiguratorInterface.ServiceOffer
	{
		public DefaultArchiveTag()
		{
		}

		public DefaultArchiveTag(string id, string archive)
			: base(id)
		{
			this.archive = archive;
		}


		[ConfiguratorInterface.Property(IsReference = true)]
		public string archive = string.Empty;
	}
}
