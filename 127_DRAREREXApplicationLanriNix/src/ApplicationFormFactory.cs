/*
 * Builds the application's windows for the shared UI layer. Each skinned form gets a fixed skin
 * identifier and, where the method takes one, a replacement background bitmap. The template form's
 * caption starts with the environment's ApplicationName, so instances on different monitors or in
 * external setup get different titles.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LanriNix
{
	public class ApplicationFormFactory : IApplicationFormFactory
	{
		private readonly IApplicationEnvironment _applicationEnvironment;

		/// <summary>
		/// These identifiers are handed to the form constructors to pick each form's skin, and they
		/// are public so other code can refer to them.
		/// </summary>
		public const string CONNECTION_FORM_SKIN_ID = "{A3858029-965E-430d-A702-548B9C2BEE94}";

		public const string DEMO_MODE_NOTICE_FORM_SKIN_ID = "{C01E6644-5C7C-41d8-81F9-5C7A1CEED5EE}";

		public const string RECONNECTION_FORM_SKIN_ID = "{AB7E2362-2E68-4857-BE26-AAF01A6772F4}";

		public const string APP_LOCK_FORM_SKIN_ID = "{CBB2E606-0E92-40C6-9388-EE41835CF942}";

		public ApplicationFormFactory(IApplicationEnvironment applicationEnvironment)
		{
			_applicationEnvironment = Guard.ArgumentNotNull(applicationEnvironment, "applicationEnvironment");
		}

		public TemplateForm CreateTemplateForm(string formCaptionPostfix, bool mainForm)
		{
			// The postfix is appended directly, with no separator added. For example, a name
			// ending in " 2" plus the postfix " - Main" gives a caption ending in "2 - Main".
			return new TemplateForm(_applicationEnvironment.ApplicationName + formCaptionPostfix, OemResources.AppIcon, mainForm);
		}

		public IConnectionForm CreateConnectionForm(Bitmap overridedBackground)
		{
			return new ConnectionForm(CONNECTION_FORM_SKIN_ID, overridedBackground);
		}

		public Form CreateDemoModeNoticeForm(Bitmap overridedBackground)
		{
			// This literal has the same value as DEMO_MODE_NOTICE_FORM_SKIN_ID, so the two must
			// change together.
			return new DemoModeNoticeForm("{C01E6644-5C7C-41d8-81F9-5C7A1CEED5EE}", overridedBackground);
		}

		public Form CreateReconnectionForm(Bitmap overridedBackground)
		{
			return new ReconnectionForm(RECONNECTION_FORM_SKIN_ID, overridedBackground);
		}

		public Form CreateLogoffForm()
		{
			// The logoff form takes no skin identifier and no background.
			return new LogoffForm();
		}

		public AppLockForm CreateAppLockForm()
		{
			return new AppLockForm(APP_LOCK_FORM_SKIN_ID);
		}
	}
}
