/*
 * Builds the application's windows for code that reaches it through IApplicationFormFactory. Only
 * the template form uses the shared environment: its caption is the environment's ApplicationName
 * followed by the caller's postfix, so instances started for another monitor or in external setup
 * get different titles. Every other form is created new on each call from a fixed literal and,
 * where one is given, the caller's background bitmap.
 */
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LanriNix
{
	public class ApplicationFormFactory : IApplicationFormFactory
	{
		private readonly IApplicationEnvironment _applicationEnvironment;

		public ApplicationFormFactory(IApplicationEnvironment applicationEnvironment)
		{
			_applicationEnvironment = global::DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(applicationEnvironment, nameof(applicationEnvironment));
		}

		/// <summary>
		/// The postfix is appended with no separator, so it must carry its own spacing; for
		/// example, ApplicationName "IntellectX 2" and postfix " - Layout" give "IntellectX 2 -
		/// Layout".
		/// </summary>
		public TemplateForm CreateTemplateForm(string formCaptionPostfix, bool mainForm)
		{
			return new TemplateForm(_applicationEnvironment.ApplicationName + formCaptionPostfix, Framework.UI.OEM.Properties.OemResources.AppIcon, mainForm);
		}

		public IConnectionForm CreateConnectionForm(global::System.Drawing.Bitmap overrideBackground)
		{
			return new ConnectionForm("{A3858029-965E-430d-A702-548B9C2BEE94}", overrideBackground);
		}

		public Form CreateDemoModeNoticeForm(global::System.Drawing.Bitmap overrideBackground)
		{
			return new DemoModeNoticeForm("{C01E6644-5C7C-41d8-81F9-5C7A1CEED5EE}", overrideBackground);
		}

		public Form CreateReconnectionForm(global::System.Drawing.Bitmap overrideBackground)
		{
			return new ReconnectionForm("{AB7E2362-2E68-4857-BE26-AAF01A6772F4}", overrideBackground);
		}

		public Form CreateLogoffForm()
		{
			return new LogoffForm();
		}

		public AppLockForm CreateAppLockForm()
		{
			return new AppLockForm("{CBB2E606-0E92-40C6-9388-EE41835CF942}");
		}

		public IChangeCredentialsForm CreateChangeCredentialsForm(global::System.Drawing.Bitmap overrideBackground)
		{
			return new ChangeCredentialsForm("{80B42626-D1CD-4059-A78D-4A62ADC153A1}", overrideBackground);
		}
	}
}
