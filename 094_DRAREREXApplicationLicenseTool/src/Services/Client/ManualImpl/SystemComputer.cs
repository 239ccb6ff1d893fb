/*
 * Receives one computer entry of a system information reply. All four elements are required, so a
 * missing one fails deserialization of the whole reply.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Namespace = "")]
	public class SystemComputer
	{
		[DataMember(IsRequired = true)]
		public SystemHardware[] hardwares
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public SystemModule[] modules
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public string name
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public string osVersion
		{
			get;
			set;
		}
	}
}
