/*
 * Edits a program-run rule: a program path, a role, an execute-on-initiator flag and a command
 * line. CreateRequiredParameters captions the views and pushes the rule fields into them, and
 * OnModifiedChanged copies all four back on every change. Roles come from GetRolesAsync through a
 * ComponentDataSource when Source is set.
 */
using System.Threading.Tasks;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_ProgramRuleView")]
	public class ProgramRuleView : ActionRuleView<GuiProgramRule>
	{
		protected override void FillProperties ()
		{
			base.FillProperties ();
			AddProperty<ProgramPropertyView>();
			AddProperty<RolePropertyView>();
			AddProperty<ExecuteOnInitiatorPropertyView>();
			AddProperty<TextPropertyView>();
		}

		protected override void CreateRequiredParameters ()
		{
			base.CreateRequiredParameters ();
			if (Source != null)
			{
				var program_view = PropertyControls<ProgramPropertyView>().First();
				program_view.Caption = StringResources.AutomaticRule_RunProgram_ExePath;
				// The command is assigned directly, while the other fields go through SetValue or
				// SetPropertyViewValue with a reference to the rule field.
				program_view.Value = Rule.Command;
				var role_view = PropertyControls<RolePropertyView>().First();
				role_view.Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
				SetPropertyViewValue(role_view, ref Rule.Role);
				PropertyControls<ExecuteOnInitiatorPropertyView>().First().SetValue(ref Rule.ExecuteOnInitiator);

				var cmd_line_view = PropertyControls<TextPropertyView>().First();
				cmd_line_view.Caption = StringResources.AutomaticRule_RunProgram_CommandLine;
				SetPropertyViewValue(cmd_line_view, ref Rule.Arguments);
			}
		}

		protected async override Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			// Each view is found with First(), so all four must exist, or this throws.
			Rule.Command = PropertyControls<ProgramPropertyView>().First().Value;
			Rule.Role = PropertyControls<RolePropertyView>().First().Value;
			Rule.ExecuteOnInitiator = PropertyControls<ExecuteOnInitiatorPropertyView>().First().Value;
			Rule.Arguments = PropertyControls<TextPropertyView>().First().Value;
		}

		protected override object GetChildDataSource (ViewWithProperties view)
		{
			if (Source != null)
			{
				// Only the role view gets a custom source; other views fall back to the base.
				if (view is RolePropertyView)
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = token => GetRolesAsync(token) };
			}
			return base.GetChildDataSource (view);
		}
	}
}
