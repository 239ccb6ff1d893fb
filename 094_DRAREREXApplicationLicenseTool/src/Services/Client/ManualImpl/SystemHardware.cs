/*
 * Receives one hardware id and value pair of a computer; both elements are required.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Namespace = "")]
	public class SystemHardware
	{
		[DataMember(IsRequired = true)]
		public string id
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public string value
		{
			get;
			set;
		}
	}
}
