/*
 * Builds criteria from default or given parameters and reports which criterion types it supports.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface ICriterionBuilder
	{
		bool IsTypeSupported(Type criterionType);

		ICriterion Build();

		ICriterion Build(IEnumerable<IParameter> parameters);
	}
}
