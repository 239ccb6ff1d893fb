using global::System.Collections.Generic;
using global::System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
	/// <summary>
	/// The older form (the older detectors tab's DetectorsConfigurationController): the rules of an older owner shown
	/// in the older dialog's rules view. Their rules are macros now, which that owner has none of (the older triggers
	/// keep no rules), so the view is cleared when it is attached or detached.
	/// </summary>
	public partial class AutoRulesController
	{
		private readonly IRulesView _rulesView;

		public AutoRulesController(IBusinessLayerProvider businessLayerProvider, IRulesView rulesView, RulesContainerOwner owner)
		{
			_ownerObject = Guard.ArgumentNotNull(owner, nameof(owner));
			_rulesView = rulesView;
		}

		/// <summary>
		/// The older rules (IRule) shown: none, in either form (the current form's rules are its macros).
		/// </summary>
		public IEnumerable<IRule> ActiveRules => Enumerable.Empty<IRule>();

		/// <summary>True for the older form, which has no dialog and no macros.</summary>
		private bool clearOlderRulesView()
		{
			if (_dialog != null)
				return false;
			_rulesView?.Clear();
			return true;
		}
	}
}
