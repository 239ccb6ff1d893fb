/*
 * Edits an enter-or-exit search parameter with two radio buttons. FillControls checks the matching
 * button. FillData sets IsEnter and IsExit from the enter button alone, so the two flags always
 * come out opposite.
 */
using DRAREREX.System.MomentQuest.Model;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("ParameterView_EnterOrExitParameter")]
	class EnterExitPropertyView : ArchiveSearchPropertyView<EnterOrExitParameter>
	{
		readonly private RadioButton _enterButton = new RadioButton { Text = StringResources.EnterOrAppearParameterController_Enter };
		readonly private RadioButton _exitButton = new RadioButton { Text = StringResources.ExitOrDisappearParameterController_Exit };

		#region overrides
		protected override void Create()
		{
			base.Create();

			var boxLayout = new BoxLayout();
			boxLayout.Items.Add(_enterButton);
			boxLayout.Items.Add(_exitButton);

			// Only the enter button is watched, because FillData reads only that button.
			_enterButton.CheckedChanged += (o, e) => RefillData();

			Layout = boxLayout;
		}

		/// <summary>
		/// Checks the enter button when IsEnter is set and the exit button otherwise; IsExit is not
		/// read.
		/// </summary>
		protected override async global::System.Threading.Tasks.Task FillControls()
		{
			(Parameter.IsEnter ? _enterButton : _exitButton).IsChecked = true;
		}

		protected override void FillData()
		{
			Parameter.IsEnter = _enterButton.IsChecked;
			Parameter.IsExit = !_enterButton.IsChecked;
		}

		#endregion
	}
}
