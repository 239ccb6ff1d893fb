using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.MomentQuest.Contract.VideoChannel
{
    /// <summary>
    /// Builds criterion controllers for a criterion type, a criterion, or a set of parameters, and
    /// lists the criteria and parameters that can be added (type and caption).
    /// </summary>
    public interface ICriterionControllerBuilder : IDisposable
    {
        IDictionary<Type, string> GetCriteria();

        IDictionary<Type, string> GetParameters(IEnumerable<IParameter> parameters);

        ICriterionController Build(Type criterionType);

        ICriterionController Build(ICriterion criterion);

        ICriterionController Build(IEnumerable<IParameter> activeParameters, Type newParameterType);
    }
}
