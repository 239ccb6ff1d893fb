using System;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// Wizard page of the activation step (ActivationState): activate online, or save the request
    /// to a file for offline activation.
    /// </summary>
    public partial class ActivationPage : BasePage
    {
        public ActivationPage()
        {
            InitializeComponent();

            _onlineActivation.Text = StringResources.LicenseTool_OnlineActivationOption;
            _offlineActivation.Text = StringResources.LicenseTool_OfflineActivationOption;
            _browseRequestPath.Text = StringResources.LicenseTool_OpenFile;
            _offlineActivation.Checked = true;
        }

        /// <summary>
        /// Online activation sends the request to the sale service; it is offered only when the
        /// state allows the request to go there.
        /// </summary>
        public bool CanRequestActivationAnonymously
        {
            get { return _onlineActivation.Enabled; }
            set
            {
                _onlineActivation.Enabled = value;
                if (!value)
                {
                    _offlineActivation.Checked = true;
                }
            }
        }

        public bool IsObvetixStartActivation { get; set; }

        public bool IsOnlineActivation
        {
            get { return _onlineActivation.Checked; }
        }

        public bool IsOfflineActivation
        {
            get { return _offlineActivation.Checked; }
        }

        public string PathToSaveRequest
        {
            get { return _requestPath.Text; }
        }

        private void browseRequestPath_Click(object sender, EventArgs e)
        {
            // A cancelled dialog keeps the path chosen before.
            var path = PathHelper.GetPathToSaveActivationRequestFile("ActivationRequest", "txt");
            if (!string.IsNullOrEmpty(path))
            {
                _requestPath.Text = path;
            }
        }
    }
}
