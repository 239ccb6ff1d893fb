/*
 * Builds the application's top-level forms. Template forms take their caption from the
 * environment's ApplicationName plus a caller-supplied postfix and carry the application icon.
 * Connection and demo-mode notice forms get fixed skin identifiers and an optional background
 * override. Program creates one factory with its environment and registers it in the service
 * locator.
 */
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Application.Common;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.WinFormControls;


namespace DRAREREX.Application.LanriNix
{
    public class ApplicationFormFactory : IApplicationFormFactory
    {
        /// <summary>
        /// Fixed skin identifiers handed to the form constructors, so every connection form gets
        /// one skin and every notice form the other.
        /// </summary>
        public const string CONNECTION_FORM_SKIN_ID = "{A3858029-965E-430d-A702-548B9C2BEE94}";
        public const string DEMO_MODE_NOTICE_FORM_SKIN_ID = "{C01E6644-5C7C-41d8-81F9-5C7A1CEED5EE}";

        private readonly IApplicationEnvironment _applicationEnvironment;


	    public ApplicationFormFactory(IApplicationEnvironment applicationEnvironment)
	    {
	        _applicationEnvironment = Guard.ArgumentNotNull(applicationEnvironment, "applicationEnvironment");
	    }
		
		public TemplateForm CreateTemplateForm(string formCaptionPostfix)
		{
		    // The postfix is appended with no separator, so callers must include any spacing they
		    // want.
		    return new TemplateForm(_applicationEnvironment.ApplicationName + formCaptionPostfix,
		                            Properties.Resources.AppIcon_SmartIP);
		}

		public IConnectionForm CreateConnectionForm(Bitmap overridedBackground)
		{
		    return new ConnectionForm(CONNECTION_FORM_SKIN_ID, overridedBackground);
		}

		public Form CreateDemoModeNoticeForm(Bitmap overridedBackground)
        {
            return new DemoModeNoticeForm(DEMO_MODE_NOTICE_FORM_SKIN_ID, overridedBackground);
        }
    }
}
