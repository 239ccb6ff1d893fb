/*
 * Defines metadata offers that attach to an existing access point: the network connection details
 * of an IP component, a list of group names, and a list of referenced object ids. Each one passes
 * its access point to MetaOffer. The fields are published under the property names given in their
 * attributes, and the optional ones are marked Mandatory = false.
 */
using ConfiguratorInterface;
using System.Linq;

namespace Offers
{
	[Offer("IDL:garvito.ru/Discovery/Device:1.0")]
	public class IpComponentConnectionInfo : MetaOffer
	{
		/// <summary>
		/// Shorter overload that delegates to the full constructor with breakUnusedConnections set
		/// to false and latitude, longitude and azimuth each set to "0.0".
		/// </summary>
		public IpComponentConnectionInfo(string accessPoint,
			string driver,
			string driverVersion,
			string ipAddress,
			string ipPort,
			string macAddress,
			string vendor,
			string model,
			string friendlyName,
			string friendlyId)
			: this(accessPoint, driver, driverVersion, ipAddress, ipPort, macAddress, vendor, model, false, "0.0", "0.0", "0.0", friendlyName, friendlyId)
		{
		}

		/// <summary>
		/// Copies every argument into its field unchanged. Firmware is not set by either
		/// constructor and stays null.
		/// </summary>
		public IpComponentConnectionInfo(string accessPoint,
			string driver,
			string driverVersion,
			string ipAddress,
			string ipPort,
			string macAddress,
			string vendor,
			string model,
			bool breakUnusedConnections,
			string geoLocationLatitude,
			string geoLocationLongitude,
			string geoLocationAzimuth,
			string friendlyName,
			string friendlyId)
			: base(accessPoint)
		{
			Driver = driver;
			DriverVersion = driverVersion;
			IpAddress = ipAddress;
			IpPort = ipPort;
			MacAddress = macAddress;
			Vendor = vendor;
			Model = model;
			BreakUnusedConnections = breakUnusedConnections;
			GeoLocationLatitude = geoLocationLatitude;
			GeoLocationLongitude = geoLocationLongitude;
			GeoLocationAzimuth = geoLocationAzimuth;
			FriendlyName = friendlyName;
			FriendlyId = friendlyId;
		}

		[Property(Name = "driver")]
		public string Driver;

		[Property(Name = "driver_version", Mandatory = false)]
		public string DriverVersion;

		[Property(Name = "ip_address")]
		public string IpAddress;

		[Property(Name = "ip_port", Mandatory = false)]
		public string IpPort;

		[Property(Name = "mac_address")]
		public string MacAddress;

		[Property(Name = "vendor")]
		public string Vendor;

		[Property(Name = "model")]
		public string Model;

		[Property(Name = "firmware_version", Mandatory = false)]
		public string Firmware;

		[Property(Name = "breakUnusedConnections", Mandatory = false)]
		public bool BreakUnusedConnections;

		[Property(Name = "geoLocationLatitude", Mandatory = false)]
		public string GeoLocationLatitude;

		[Property(Name = "geoLocationLongitude", Mandatory = false)]
		public string GeoLocationLongitude;

		[Property(Name = "geoLocationAzimuth", Mandatory = false)]
		public string GeoLocationAzimuth;

		[Property(Name = "friendly_name", Mandatory = false, IsWideString = true)]
		public string FriendlyName;

		[Property(Name = "friendly_id", Mandatory = false, IsWideString = true)]
		public string FriendlyId;
	}

	[Offer("IDL:omg.org/CORBA/Object:1.0")]
	public class Membership : MetaOffer
	{
		/// <summary>
		/// Group names are published as plain values, not as references.
		/// </summary>
		[Property(Name = "groups", IsReference = false)]
		public string[] Groups;

		public Membership(string accessPoint, string[] groups)
			: base(accessPoint)
		{
			// ToArray copies the caller's array, so later changes to that array do not reach the
			// offer. A null groups argument throws ArgumentNullException.
			Groups = groups.ToArray();
		}
	}

	[Offer("IDL:omg.org/CORBA/Object:1.0")]
	public class Association : MetaOffer
	{
		/// <summary>
		/// Unlike Groups in Membership, object ids are marked as references.
		/// </summary>
		[Property(Name = "object_ids", IsReference = true)]
		public string[] ObjectIds;

		public Association(string accessPoint, string[] objectIds)
			: base(accessPoint)
		{
			// Same copy and the same null behaviour as in Membership.
			ObjectIds = objectIds.ToArray();
		}
	}
}
