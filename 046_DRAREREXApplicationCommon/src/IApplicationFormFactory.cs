using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.WinFormControls;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// Makes the program's forms; each program (client version) gives its own.
	/// </summary>
	public partial interface IApplicationFormFactory
	{
		IConnectionForm CreateConnectionForm(Bitmap overrideBackground);
		Form CreateDemoModeNoticeForm(Bitmap overrideBackground);
		Form CreateReconnectionForm(Bitmap overrideBackground);
		Form CreateLogoffForm();
		AppLockForm CreateAppLockForm();
		IChangeCredentialsForm CreateChangeCredentialsForm(Bitmap overrideBackground);
	}
}
