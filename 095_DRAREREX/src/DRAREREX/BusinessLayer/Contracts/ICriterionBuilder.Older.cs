using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// The older MomentQuest editor's questions to a criterion builder (013 CriterionControllerBuilder): which
	/// parameters it builds its criterion of, and the header and tooltip texts of those the user edits.
	/// </summary>
	public partial interface ICriterionBuilder
	{
		/// <summary>
		/// The parameters the user edits, by type: each one's header text (Key) and tooltip text (Value).
		/// </summary>
		IDictionary<Type, KeyValuePair<string, string>> Parameters { get; }

		/// <summary>
		/// True when the builder's criterion takes every enabled parameter given.
		/// </summary>
		bool IsParametersSupported(IEnumerable<IParameter> parameters);
	}

	public partial interface ICriteriaBuilder
	{
		/// <summary>
		/// The builders of each criterion type, in the order they are asked.
		/// </summary>
		IEnumerable<ICriterionBuilder> Builders { get; }
	}
}
