using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace ManagementConsole
{
	/// <summary>
	/// The hardware description of a host, as its licence service gives it (LicenseService.GetHostInfo().hwinfo):
	/// a boost archive of name/value pairs.
	/// </summary>
	public class THardwareInfo : BoostConfig
	{
		[XmlElement("HardwareInfo")]
		public BoostMap<string, string> HardwareInfo = new BoostMap<string, string>();
	}
}
