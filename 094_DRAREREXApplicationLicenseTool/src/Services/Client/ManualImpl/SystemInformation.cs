/*
 * Receives a system information reply on the manual path. Its required members are declared
 * alphabetically, matching the element order DataContractSerializer expects.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Namespace = "")]
	public class SystemInformation
	{
		[DataMember(IsRequired = true)]
		public SystemModule[] commonModules
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public SystemComputer[] computers
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public string errorKey
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public SystemType systemType
		{
			get;
			set;
		}
	}
}
