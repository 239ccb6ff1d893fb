/*
 * Edits a GuiSmsRule with a GSM notifier combo and text fields. GetChildDataSource feeds the
 * notifier combo, CreateRequiredParameters copies the rule into the controls, and every IsModified
 * assignment copies the controls back into the rule.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_SmsRuleView")]
	public class SmsRuleView : ActionRuleView<GuiSmsRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<ComponentPropertyView<INotifier>>(1, 1, false);
			AddProperty<TextPropertyView>(2, 2, false);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var notifierView = this.PropertyControls<ComponentPropertyView<INotifier>>().First();
				notifierView.Caption = Framework.UI.LocalizableResources.StringResources.AutomaticRule_SendSms_ModemNotifierFieldName;
				// A notifier stored in the rule wins. Otherwise the combo's own selection, which
				// UpdateItems sets to the first notifier by name, is written into the rule so the
				// rule is not left empty.
				if (Rule.Notifier.Value != null)
				{
					notifierView.SetValue(ref Rule.Notifier.Value);
				}
				else if (notifierView.Value != null)
				{
					Rule.Notifier.Value = notifierView.Value;
				}
				var view = this.PropertyControls<TextPropertyView>().First();
				view.Caption = Framework.UI.LocalizableResources.StringResources.AutomaticRule_SendSms_TextFieldName;
				view.Multiline = true;
				view.Value = Rule.Text;
				// The first TextPropertyView is given the message text and the last is given the
				// recipient number.
				var view2 = this.PropertyControls<TextPropertyView>().Last();
				view2.Caption = Framework.UI.LocalizableResources.StringResources.AutomaticRule_SendSms_PhoneNumber;
				view2.Value = Rule.Recipient;
			}
		}

		public override bool IsModified
		{
			set
			{
				base.IsModified = value;
				// NamedValue also captures the combo's current text, so the rule keeps the shown
				// notifier name beside the notifier.
				Rule.Notifier = this.PropertyControls<ComponentPropertyView<INotifier>>().First().NamedValue;
				Rule.Text = this.PropertyControls<TextPropertyView>().First().Value;
				Rule.Recipient = this.PropertyControls<TextPropertyView>().Last().Value;
			}
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source != null && view is ComponentPropertyView<INotifier>)
			{
				var domain = Source.Provider.Domain;
				// Neither DefaultValue nor IsFirstEmpty is set, so the list has no empty entry.
				// Names use the long display name together with the notifier's host.
				return new ComponentPropertyView<INotifier>.ComponentDataSource
				{
					Select = () => domain.GsmNotifiers(),
					Name = (obj, naming) => naming.GetLongDisplayName(obj, obj.Host),
					Provider = Source.Provider
				};
			}
			return base.GetChildDataSource(view);
		}
	}
}
