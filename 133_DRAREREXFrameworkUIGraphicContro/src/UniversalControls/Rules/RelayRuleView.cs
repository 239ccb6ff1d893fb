using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Правило переключения реле.
	/// </summary>
	[Caption(nameof(StringResources.MacroRulesView_RelayRuleView))]
	public class RelayRuleView : ActionRuleView<GuiRelayRule>, IMacroConditions
	{
		#region Инициализация

		/// <summary>
		/// Добавляет свойства, характеризующие переключение реле.
		/// </summary>
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<RelayPropertyView>();
			AddProperty<SwitchPropertyView>();
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var relay = PropertyControls<RelayPropertyView>().First();
				relay.Caption = StringResources.AutomaticRule_SwitchingRelay_SwitchRelayFieldName;
				SetPropertyViewValue(relay, ref Rule.Relay);
				// A rule with an undefined directive defaults to closing the relay (on) before it is bound.
				if (Rule.Effect == SwitchRelayAction.Types.SwitchDirective.SdNeutral)
					Rule.Effect = SwitchRelayAction.Types.SwitchDirective.SdOn;
				PropertyControls<SwitchPropertyView>().First().SetValue(ref Rule.Effect);
			}
		}
		#endregion Инициализация

		#region Условия

		/// <summary>
		/// Список условий для этого правила.
		/// </summary>
		public List<MacroCondition> Conditions
		{
			// Rule is not null-checked here or in the setter, so using them before a rule is
			// assigned throws.
			get { return Rule.Conditions; }
		}

		/// <summary>
		/// Строковое представление условий.
		/// </summary>
		public string ConditionsString
		{
			set { Rule.ConditionsString = value; }
		}

		#endregion Условия

		#region Обработка состояний

		/// <summary>
		/// Обрабатывает изменения состояния редактируемого правила.
		/// </summary>
		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			// Only the first selected relay is kept. An empty or null selection stores null.
			Rule.Relay = PropertyControls<RelayPropertyView>().First().Value?.FirstOrDefault();
			Rule.Effect = PropertyControls<SwitchPropertyView>().First().Value;
		}

		#endregion Обработка состояний

		#region Источники данных

		/// <summary>
		/// Предоставляет источник данных для дочернего компонента редактирования правила.
		/// </summary>
		/// <param name="view">Дочерний компонент редактирования свойства повдения правила.</param>
		/// <returns>Источник данных.</returns>
		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source != null && view is RelayPropertyView)
				return GetCameraDataSource(false, false, true, true, false, false);

			return base.GetChildDataSource(view);
		}

		#endregion Источники данных

		public override string GetStatus() 
			=> PropertyControls().Select(c => c.GetStatus()).JoinToString("|");
	}
}
