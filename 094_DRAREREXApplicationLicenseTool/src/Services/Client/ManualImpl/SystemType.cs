/*
 * Receives the system type, carried only as its required id string.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Namespace = "")]
	public class SystemType
	{
		[DataMember(IsRequired = true)]
		public string id
		{
			get;
			set;
		}
	}
}
