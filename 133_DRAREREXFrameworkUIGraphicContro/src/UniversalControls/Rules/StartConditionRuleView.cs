/*
 * Shows the start-condition rule. It adds a filters property to the base macro rule's properties,
 * and it exposes the source macro's condition list and condition string through IMacroConditions.
 * Its status is the filter's status, or the manual-start text when that status is null or empty.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.LocalizableResources;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_StartConditions))]
    public class StartConditionRuleView : MacroRuleView, IMacroConditions
    {
        #region Protected methods

        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<FiltersPropertyView>(1, 1);
        }

        #endregion

        #region Public methods

        public override string GetStatus()
        {
            // First() throws if no filters view is present, so FillProperties must have run before
            // this call.
            var filter = this.PropertyControls<FiltersPropertyView>().First().GetStatus();

            if (!string.IsNullOrEmpty(filter))
            {
                return filter;
            }

            return StringResources.Rules_ManualStart;
        }

        #endregion

        #region Protected properties

        protected override string HeaderImage => "Rules.EventSearch";

        #endregion

        #region IMacroConditions implementation

        public virtual List<MacroCondition> Conditions => Source.Macro.Conditions;

        /// <summary>
        /// Write-only; each assigned value goes straight to the source macro.
        /// </summary>
        public string ConditionsString
        {
            set => Source.Macro.ConditionsString = value;
        }

        #endregion
    }
}
