/*
 * After the base handling runs, a change to modified state refreshes the parent view's controls.
 * It also marks every CounterTagsRuleView in the parent as modified, so tag views follow counter
 * condition edits.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class CounterConditionRuleView : StartConditionRuleView
    {
        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();
            if (IsModified)
            {
                ParentView.UpdateControls(); ParentView.PropertyControls<CounterTagsRuleView>().ForEach(view => view.IsModified = true);
            }
        }
    }
}
