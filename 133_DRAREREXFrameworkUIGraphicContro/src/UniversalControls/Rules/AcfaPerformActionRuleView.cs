/*
 * Edits a macro rule that runs an action on a component: a component picker and an action picker
 * feed the rule's Component, ActionId and Parameters. CreateRequiredParameters puts the stored
 * component into the picker and loads its operations. OnModifiedChanged copies the picker values
 * back into the rule and reloads operations when the component or the chosen action changed.
 * updateOperationsAsync gets the component's adapter from the root's component collections, fills
 * the action list from its device operations, reselects the stored action and refreshes the
 * parameters.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_AcfaRuleView")]
	class AcfaPerformActionRuleView : MacroObjectRuleView<GuiAcfaPerformActionRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<AcfaComponentPropertyView>();
			AddProperty<AcfaActionPropertyView>();
		}

		/// <summary>
		/// The method is async void, so an exception escaping it could not be seen by the caller;
		/// the exception that updateOperationsAsync rethrows is caught here.
		/// </summary>
		protected override async void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			
			if( Source != null )
			{
				var componentProperty = PropertyControls<AcfaComponentPropertyView>().First();
				if (!Rule.Component.IsNullOrEmpty())
				{
					// The picker holds an array, so the single stored component is wrapped in a
					// one-element array.
					componentProperty.Value = Rule.Component != null ? new[] { Rule.Component } : null;
				}
				// An action must be chosen for this rule to be complete.
				PropertyControls<AcfaActionPropertyView>().First().IsEmptyValueAllowed = false;
				try
				{
					await updateOperationsAsync();
				}
				catch (Exception)
				{
					// updateOperationsAsync has already logged the error.
				}
			}
		}

		public override string GetStatus()
		{
			return PropertyControls<AcfaComponentPropertyView>().First().GetStatus();
		}

		protected override object GetChildDataSource( ViewWithProperties view )
		{
			if( Source != null && view is AcfaComponentPropertyView )
				return Source;
			else
				return base.GetChildDataSource(view);
		}

		protected override async global::System.Threading.Tasks.Task OnModifiedChanged()
		{
			var oldComponent = Rule.Component;
			Rule.Component = PropertyControls<AcfaComponentPropertyView>().First().Value?.FirstOrDefault();

			var actionListProperty = PropertyControls<AcfaActionPropertyView>().First();
			if (oldComponent != Rule.Component)
			{
				// A selected action belongs to the previous component, so the selection is cleared
				// when the component changes.
				actionListProperty.ResetSelection();
			}

			// The old action is looked up before Rule.ActionId is overwritten, so it can be
			// compared with the new selection below.
			var oldAction = actionListProperty.GetActionById(Rule.ActionId);
			var selectedAction = actionListProperty.SelectedAction;

			Rule.ActionId = selectedAction?.Name;
			Rule.Parameters = actionListProperty.GetParameters();

			if (oldComponent != Rule.Component ||
				oldAction?.Name != selectedAction?.Name)
			{
				await updateOperationsAsync();
			}
		}

		private async global::System.Threading.Tasks.Task updateOperationsAsync()
		{
			if (DataSourceObject == null || Rule == null)
			{
				return;
			}

			try
			{
				// Stays empty when no component is set or no adapter is found, which clears the
				// action list.
				var actionOperations = new global::System.Collections.Generic.List<IDeviceOperation>();

				if (!Rule.Component.IsNullOrEmpty())
				{
					var adapter = await Source.Root.DomainComponentCollections.GetAcfaComponentAsync(Rule.Component);

					if (adapter != null)
					{
						var operations = await adapter.Device.GetOperationsAsync(default);
						actionOperations = operations.ToList();
					}
				}

				var actionView = PropertyControls<AcfaActionPropertyView>().First();
				actionView.FillOperations(actionOperations);

				// re select selectedItem after ItemSourceChanged
				var selectedAction = actionView.GetActionById(Rule.ActionId);

				// The stored parameter values are put back into the view, then read back so the
				// rule matches what is shown.
				actionView.FillParameters(selectedAction, Rule.Parameters?.ToArray());
				Rule.Parameters = actionView.GetParameters();
			}
			catch (Exception e)
			{
				// Errors after disposal are dropped; otherwise they are logged and rethrown to the
				// caller.
				if (!IsDisposed)
				{
					Log.Error(e, "Failed to update operations.");
					throw;
				}
			}
		}
	}
}
