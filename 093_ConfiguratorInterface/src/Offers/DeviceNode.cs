/*
 * Describes a structural folder offer that has its own id and the access point of its parent. That
 * parent access point is mandatory but is published as a plain value, not a reference.
 */
namespace Offers
{
	/// <summary>
	/// Базовый класс для офферов структурных папок
	/// </summary>
	[ConfiguratorInterface.Offer("IDL:garvito.ru/Equipment/DeviceNode:1.0", InterfaceName = "DeviceNode")]
	public class DeviceNode : ConfiguratorInterface.ServiceOffer
	{
		public DeviceNode()
			: base()
		{
		}

		public DeviceNode(string id, string parentAccessPoint)
			: base(id)
		{
			parent_access_point = parentAccessPoint;
		}


		[ConfiguratorInterface.Property(Name = "parent_access_point", Mandatory = true, IsReference = false)]
		public string parent_access_point;
	}
}
