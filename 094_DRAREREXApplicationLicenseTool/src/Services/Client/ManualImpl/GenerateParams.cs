/*
 * Serialized as a root element named params, with no namespace, that holds demo.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Name = "params", Namespace = "")]
	public class GenerateParams
	{
		[DataMember(IsRequired = true)]
		public bool demo
		{
			get;
			set;
		}
	}
}
