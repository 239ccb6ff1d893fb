using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Компонент для выбора реле для переключения.
	/// </summary>
	public class RelayPropertyView : GroupComponentPropertyView
	{
		/// <summary>
		/// Создает новый экземпляр класса RelayPropertyView.
		/// </summary>
		public RelayPropertyView()
		{
			Caption = StringResources.Rules_Relay;
			// The empty item stands for taking the relay from the condition; its value is an empty
			// string.
			EmptyItem = new DisplayNameValue<string>(StringResources.Rules_RelayFromCondition, "");
		}

		public override object DataSource
		{
			set
			{
				base.DataSource = value;
				// In a continuous macro that is not folded into a positive chain, the option to
				// take the relay from the condition is removed.
				if (IsContinuousMacro() && !IsFoldedIntoPositiveChain())
					EmptyItem = DisplayNameValue<string>.Empty;
			}

		}
	}
}
