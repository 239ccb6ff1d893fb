using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
    /// <summary>
    /// What the older MomentQuest editor (013 CriterionControllerBuilder) asks a builder: the parameters of its
    /// criterion that the user edits, with their header and tooltip texts, and whether it takes a set of parameters.
    /// </summary>
    public abstract partial class BaseCriterionBuilder
    {
        private static readonly IDictionary<Type, KeyValuePair<string, string>> EditableParameters = new Dictionary<Type, KeyValuePair<string, string>>
        {
            { typeof(MinObjectSizeParameter), new KeyValuePair<string, string>(StringResources.ParameterView_MinObjectSizeParameter, StringResources.ParameterView_MinObjectSizeParameter_ToolTipText) },
            { typeof(MaxObjectSizeParameter), new KeyValuePair<string, string>(StringResources.ParameterView_MaxObjectSizeParameter, StringResources.ParameterView_MaxObjectSizeParameter_ToolTipText) },
            { typeof(MinObjectVelocityParameter), new KeyValuePair<string, string>(StringResources.ParameterView_MinObjectVelocityParameter, StringResources.ParameterView_MinObjectVelocityParameter_ToolTipText) },
            { typeof(MaxObjectVelocityParameter), new KeyValuePair<string, string>(StringResources.ParameterView_MaxObjectVelocityParameter, StringResources.ParameterView_MaxObjectVelocityParameter_ToolTipText) },
            { typeof(MaxObjectCountParameter), new KeyValuePair<string, string>(StringResources.ParameterView_MaxObjectCountParameter, StringResources.ParameterView_MaxObjectCountParameter_ToolTipText) },
            { typeof(DurationParameter), new KeyValuePair<string, string>(StringResources.ParameterView_DurationParameter, StringResources.ParameterView_DurationParameter_ToolTipText) },
            { typeof(EnterOrExitParameter), new KeyValuePair<string, string>(StringResources.ParameterView_EnterOrExitParameter, StringResources.ParameterView_EnterOrExitParameter_ToolTipText) },
            { typeof(DirectionParameter), new KeyValuePair<string, string>(StringResources.ParameterView_DirectionParameter, StringResources.ParameterView_DirectionParameter_ToolTipText) },
            { typeof(ColorRangeParameter), new KeyValuePair<string, string>(StringResources.ParameterView_ColorRangeParameter, StringResources.ParameterView_ColorRangeParameter_ToolTipText) },
            { typeof(ObjectTypeParameter), new KeyValuePair<string, string>(StringResources.ParameterView_ObjectTypeParameter, StringResources.ParameterView_ObjectTypeParameter_ToolTipText) },
        };

        public IDictionary<Type, KeyValuePair<string, string>> Parameters
        {
            get { return AllParameterTypes.Where(EditableParameters.ContainsKey).ToDictionary(type => type, type => EditableParameters[type]); }
        }

        /// <summary>
        /// Disabled parameters stand for values not asked for, so only the enabled ones must be of this builder's
        /// criterion.
        /// </summary>
        public bool IsParametersSupported(IEnumerable<IParameter> parameters)
        {
            return parameters.Where(parameter => parameter.Enabled).All(parameter => AllParameterTypes.Contains(parameter.GetType()));
        }
    }
}
