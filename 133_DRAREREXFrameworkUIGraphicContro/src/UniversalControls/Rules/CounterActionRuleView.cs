/*
 * Edits a counter action rule through two views, a counter picker and an operation combo.
 * CreateRequiredParameters fills them from the rule once Source is set. The IsModified setter
 * copies their values back into Rule.CounterId and Rule.Action. The picker's items come from the
 * data source that GetChildDataSource builds around GetCountersAsync. CounterPropertyView, the
 * picker itself, counts as valid only with a non-empty value.
 */
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class CounterActionRuleView : ActionRuleView<GuiCounterActionRule>
    {
        protected override void FillProperties()
        {
            // The later First() lookups need both of these views to exist.
            AddProperty<CounterPropertyView>(1, 1, false);
            AddProperty<ComboPropertyView<CounterAction.Types.EOperation>>(1, 1, false);
        }

        /// <summary>
        /// Everything after the await, including filling the action combo, runs only once the
        /// counter items have loaded.
        /// </summary>
        protected override async void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            if (Source != null)
            {
                var counterView = PropertyControls<CounterPropertyView>().First();
                counterView.IsEmptyValueAllowed = true;
                // Items are loaded before the rule's CounterId is handed to the view by reference.
                await counterView.UpdateItemsAsync();
                SetPropertyViewValue(counterView, ref Rule.CounterId);

                var actionView = PropertyControls<ComboPropertyView<CounterAction.Types.EOperation>>().First();
                actionView.Caption = StringResources.Rules_Acfa_Action;
                // Each entry pairs a localized label with the EOperation it selects. SetValue then
                // shows the rule's current Action among these five choices.
                actionView.SetItems(new ItemDescription[] {
                                new ItemDescription(StringResources.CounterStart,
                                    CounterAction.Types.EOperation.Start, ""),
                                new ItemDescription(StringResources.CounterStop,
                                    CounterAction.Types.EOperation.Stop, ""),
                                new ItemDescription(StringResources.CounterClear,
                                    CounterAction.Types.EOperation.Cleanup, ""),
                                new ItemDescription(StringResources.CounterClearAndStart,
                                    CounterAction.Types.EOperation.StartWithCleanup, ""),
                                new ItemDescription(StringResources.CounterStopAndClear,
                                    CounterAction.Types.EOperation.StoptWithCleanup, ""),
                });
                actionView.SetValue(ref Rule.Action);
            }
        }

        public override bool IsModified {
            set {
                // Every IsModified assignment also writes both view values into Rule. First()
                // throws if either view is absent.
                base.IsModified = value;
                Rule.CounterId = PropertyControls<CounterPropertyView>().First().Value;
                Rule.Action = PropertyControls<ComboPropertyView<CounterAction.Types.EOperation>>().First().Value;
            }
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            // Only the counter picker gets the custom source, and only once Source is set. All
            // other views get the base data source.
            if ((Source != null) && (view is CounterPropertyView))
            {
                return new ComponentPropertyView.ComponentDataSource
                {
                    SelectAsync = GetCountersAsync
                };
            }
            else
            {
                return base.GetChildDataSource(view);
            }
        }
    }

    [Caption(nameof(StringResources.Rules_CounterN))]
    public class CounterPropertyView : ComponentPropertyView
    {
        public CounterPropertyView()
        {
            Caption = StringResources.Rules_CounterN;
        }
        /// <summary>
        /// A null Value gives null == false, which is false, so both null and empty values fail.
        /// </summary>
        protected override bool IsThisValid => Value?.IsNullOrEmpty() == false;
    }
}
