/*
 * Edits a rule that runs a macro, through one component property that must be non-empty.
 * CreateRequiredParameters loads Rule.Macro into that control and OnModifiedChanged writes it
 * back. GetChildDataSource gives the component control a data source whose selector lists the
 * macros of every root in the provider, excluding those whose mode is continuous or autorule.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using static ComponentPropertyView;
    using MacroNamedValue = MacroComponentNamedValue<string>;

    [Caption(nameof(StringResources.MacroRulesView_RunMacroRuleView))]
    public class RunMacroRuleView : ActionRuleView<GuiRunMacroRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<ComponentPropertyView>(1, 1);
        }

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            if (Source == null)
                return;

            var prop = PropertyControls<ComponentPropertyView>().First();
            prop.IsEmptyValueAllowed = false;
            prop.Caption = StringResources.Rules_MacroN;
            // The value is passed by reference to SetValue; how it is used is decided by
            // ComponentPropertyView.
            prop.SetValue(ref Rule.Macro);
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged().ConfigureAwait(true);
            Rule.Macro = PropertyControls<ComponentPropertyView>().First().Value;
        }

        /// <summary>
        /// Returns an already completed task wrapping a deferred LINQ query, so the roots and
        /// macros are read only when the result is enumerated.
        /// </summary>
        private Task<IEnumerable<MacroNamedValue>> GetMacrosAsync(CancellationToken token = default)
        {
            if (Source == null)
                return Task.FromResult(Enumerable.Empty<MacroNamedValue>());

            return Task.FromResult(
                from root in Source.Provider.RootCollection.Roots
                from m in root.DomainService.Macros.Items
                where !m.Mode.IsContinious && !m.Mode.IsAutorule
                select new MacroNamedValue
                {
                    DisplayName = m.Name,
                    Value = m.Guid,
                });
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            // Only a component view, and only while a source exists, gets the macro selector;
            // every other case is deferred to the base class.
            if (Source != null && view is ComponentPropertyView)
            {
                return new ComponentDataSource
                {
                    SelectAsync = token => GetMacrosAsync(token),
                };
            }
            return base.GetChildDataSource(view);
        }
    }
}
