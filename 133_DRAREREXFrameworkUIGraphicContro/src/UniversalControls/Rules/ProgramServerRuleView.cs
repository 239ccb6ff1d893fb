/*
 * Edits a rule that runs a program on a server: a host picker, a script picker and a free-text
 * arguments field, bound to the rule's Server, Command and Arguments. The script list depends on
 * the chosen host, because its data source queries user scripts for Rule.Server, so the host is
 * written to the rule before the scripts are reloaded. HostPropertyView and ScriptPropertyView add
 * no behaviour of their own and let the fields be found by type.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class HostPropertyView : ComponentPropertyView
    {
    }

    public class ScriptPropertyView : ComponentPropertyView
    {
    }

    [Caption("MacroRulesView_ProgramRuleViewServer")]
    public class ProgramServerRuleView : ActionRuleView<GuiProgramServerRule>
    {
        protected override void FillProperties()
        {
            base.FillProperties();

            AddProperty<HostPropertyView>(1, 1);
            AddProperty<ScriptPropertyView>(1, 1);
            AddProperty<TextPropertyView>(1, 1);
        }

        protected override async void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();

            if (Source == null)
                return;

            var host = PropertyControls<HostPropertyView>().First();
            host.Caption = StringResources.AutomaticRule_RunProgramServer;
            SetPropertyViewValue(host, ref Rule.Server);

            var command = PropertyControls<ScriptPropertyView>().First();
            command.Caption = StringResources.AutomaticRule_ExeFilter;

            try
            {
                // The script reload and command binding run inside EnableNotAllowEmptyValueAsync;
                // if the reload is cancelled, setup ends here and the arguments field is left
                // unbound.
                await command.EnableNotAllowEmptyValueAsync(async () =>
                {
                    await command.UpdateItemsAsync();
                    SetPropertyViewValue(command, ref Rule.Command);
                });
            }
            catch (global::System.OperationCanceledException)
            {
                return;
            }

            var args = PropertyControls<TextPropertyView>().First();
            args.Caption = StringResources.AutomaticRule_RunProgram_CommandLine;
            SetPropertyViewValue(args, ref Rule.Arguments);
        }

        protected override async Task OnModifiedChanged()
        {
            await base.OnModifiedChanged();

            // Server is stored first because the script source reads Rule.Server, so the reload
            // below lists scripts for the newly chosen host.
            Rule.Server = PropertyControls<HostPropertyView>().First().Value;

            var command = PropertyControls<ScriptPropertyView>().First();
            try
            {
                await command.UpdateItemsAsync();
            }
            catch (global::System.OperationCanceledException)
            {
                // If the reload is cancelled, Command and Arguments keep their previous values.
                return;
            }

            Rule.Command = command.Value;
            Rule.Arguments = PropertyControls<TextPropertyView>().First().Value;
        }

        protected override object GetChildDataSource(ViewWithProperties view)
        {
            if (Source == null)
                return base.GetChildDataSource(view);

            // Hosts come from GetDomainNodes. Scripts come from GetUserScriptsAsync inside a
            // lambda, so each load uses whatever Rule.Server holds at that moment.
            if (view is HostPropertyView)
                return
                    new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = token => GetDomainNodes(token)
                    };

            if (view is ScriptPropertyView)
                return
                    new ComponentPropertyView.ComponentDataSource
                    {
                        SelectAsync = token => GetUserScriptsAsync(Rule.Server, token)
                    };

            return base.GetChildDataSource(view);
        }
    }
}
