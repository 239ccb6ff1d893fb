using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// свойство, представляющее роль пользователя.
	/// </summary>
	[Caption(nameof(StringResources.UserRolePropertyDescriptor_DisplayName))]
	public class RolePropertyView : ComponentPropertyView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RolePropertyView"/> class.
		/// </summary>
		public RolePropertyView()
		{
			Caption = StringResources.UserRolePropertyDescriptor_DisplayName;
			// A leading empty item lets the role be left unselected.
			IsFirstEmpty = true;
		}
	}
}
