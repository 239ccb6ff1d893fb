using System.Windows.Forms;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
	/// <summary>
	/// A general settings page: the editor the tab shows while the page is selected, and its release when the
	/// selection moves on.
	/// </summary>
	public interface IGeneralSettingsConfigurableObject
	{
		Control GetEditor();

		void ReleaseEditor();
	}
}
