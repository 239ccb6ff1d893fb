/*
 * Receives a module entry whose quantities are kept as unparsed strings. All three elements must
 * be present.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Namespace = "")]
	public class SystemModule
	{
		[DataMember(IsRequired = true)]
		public string activatedQuantity
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public string nonActivatedQuantity
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public string type
		{
			get;
			set;
		}
	}
}
