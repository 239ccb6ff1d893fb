using System.Reactive.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// Page for the domain's security policy (passwords, lockout, sessions, IP filters, integrity response, privacy
    /// masks and the watermark preset). It edits a clone of the policy the security manager holds, bound to the editor,
    /// and saves it through the security manager; the editor's watermark preview runs in the dialog's side panel, so
    /// the dialog is attached before the editor is made.
    /// </summary>
    public sealed class PasswordPolicyConfigurableObject : BaseGeneralSettingsConfigurableObject<ISecurityPolicySettings>
    {
        private readonly ISecurityManager _securityManager;
        private readonly IRootContainer _root;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;
        private IGeneralConfigurationDialog _dialog;
        private SecurityPolicyWatermarkPreviewController _previewController;

        private PasswordPolicyConfigurableObject(ISecurityPolicySettings settings, ISecurityManager securityManager, IRootContainer root,
            IConfigurationManager configurationManager, IUIControlsFactory controlsFactory, IVideoControlsFactory videoControlsFactory,
            IVideoMonitorModelProxy videoMonitorModel)
            : base(settings, StringResources.PasswordPolicyEditor_Caption, DisplayableObjectType.SecurityPolicy, configurationManager)
        {
            _securityManager = securityManager;
            _root = root;
            _controlsFactory = controlsFactory;
            _videoControlsFactory = videoControlsFactory;
            _videoMonitorModel = videoMonitorModel;
        }

        /// <summary>
        /// Completes once the security manager has the domain's policy.
        /// </summary>
        public static async Task<PasswordPolicyConfigurableObject> CreateAsync(ISecurityManager securityManager, IRootContainer root,
            IConfigurationManager configurationManager, IUIControlsFactory controlsFactory, IVideoControlsFactory videoControlsFactory,
            IVideoMonitorModelProxy videoMonitorModel)
        {
            var settings = securityManager.SecurityPolicy.Value
                           ?? await securityManager.SecurityPolicy.Where(policy => policy != null).FirstAsync();
            return new PasswordPolicyConfigurableObject(settings.Clone(), securityManager, root, configurationManager, controlsFactory,
                videoControlsFactory, videoMonitorModel);
        }

        public void AttachDialog(IGeneralConfigurationDialog dialog)
        {
            _dialog = dialog;
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            var editor = new PasswordPolicySettingsEditor();
            _previewController = new SecurityPolicyWatermarkPreviewController(editor, new SecurityPolicyWatermarkPreviewPanel(), _dialog, _root,
                _controlsFactory, _videoControlsFactory, _videoMonitorModel);
            return editor;
        }

        public override async Task SaveChanges()
        {
            _securityManager.SaveSecurityPolicy(BusinessObject);
        }

        public override void CancelChanges()
        {
            UpdateBusinessObject();
            _previewController?.OnPolicyRestored(BusinessObject);
        }

        protected override void UpdateBusinessObject()
        {
            UpdateBusinessObject(_securityManager.SecurityPolicy.Value.Clone());
        }

        public override void Dispose()
        {
            _previewController?.Dispose();
            base.Dispose();
        }
    }
}
