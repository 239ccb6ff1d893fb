/*
 * A serializable criterion with parameters, an MQRequires flag, a personal-data restriction check
 * and cloning.
 */
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ICriterion : ISerializable
	{
		IParameter[] Parameters { get; }

		bool MQRequires { get; }

		bool AcceptPersonalDataRestrictions();
		ICriterion Clone();
	}
}
