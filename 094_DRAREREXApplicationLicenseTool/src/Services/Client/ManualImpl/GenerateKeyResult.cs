/*
 * Receives a key-generation result on the manual SOAP path. IsRequired makes deserialization fail
 * when any of the three elements is missing.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	[DataContract(Namespace = "")]
	public class GenerateKeyResult
	{
		[DataMember(IsRequired = true)]
		public string errorKey
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public object[] errorParams
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public byte[] key
		{
			get;
			set;
		}
	}
}
