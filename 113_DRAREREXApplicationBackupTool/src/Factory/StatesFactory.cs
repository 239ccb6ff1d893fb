using System.Windows.Forms;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.Application.BackupTool.States;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using CredentialTraits = Norvivio.Bl.Auth.CredentialTraits;

namespace DRAREREX.Application.BackupTool.Factory
{
    /// <summary>
    /// Builds each wizard state with its page, styled like the wizard view. The login state is
    /// built once; the mode and credentials states are kept until InitAllStates drops them for a
    /// new connection; the other states are rebuilt when asked for with a different previous state.
    /// </summary>
    internal class StatesFactory
    {
        /// <summary>
        /// Configuration repositories the revert steps read and revert with ngpsh: the server's own
        /// configuration and the shared database one.
        /// </summary>
        private const string CONFIG_REPO = "config";
        private const string SHARED_CONFIG_REPO = "shd";

        private readonly IWinFormControlAppearanceSetter _appearanceSetter;
        private readonly BackupWizardViewStyle _style;

        private LoginState _loginState;
        private ChooseModeState _chooseModeState;
        private ChangeCredentialsState _changeCredentialsState;
        private RevertState _revertState;
        private RevertState _revertShdState;
        private BackupState _backupState;
        private RestoreState _restoreState;
        private RenameServerWarningState _renameWarningState;
        private RenameState _renameState;

        public StatesFactory(IWinFormControlAppearanceSetter appearanceSetter, BackupWizardViewStyle style, ConfigurationStorage configurationStorage)
        {
            _appearanceSetter = Guard.ArgumentNotNull(appearanceSetter, "appearanceSetter");
            _style = style;
            ConfigurationStorage = configurationStorage;
        }

        public IBackupBusinessLayerProvider BusinessLayerProvider { get; set; }

        public ConfigurationStorage ConfigurationStorage { get; }

        /// <summary>
        /// Drops the states built around the previous connection; the login state stays.
        /// </summary>
        public void InitAllStates()
        {
            _chooseModeState = null;
            _changeCredentialsState = null;
            _revertState = null;
            _revertShdState = null;
            _backupState = null;
            _restoreState = null;
            _renameWarningState = null;
            _renameState = null;
        }

        public LoginState GetLoginState()
        {
            if (_loginState == null)
            {
                var page = new LoginPage();
                setAppearance(page);
                page.ApplyStyle(_style);
                _loginState = new LoginState(page, this);
            }

            return _loginState;
        }

        /// <summary>
        /// A null previous state starts the mode selection again after login.
        /// </summary>
        public IState GetChooseLicenseUtilityModeState(IState previousState)
        {
            if (previousState == null)
            {
                _chooseModeState = null;
                previousState = GetLoginState();
            }

            if (_chooseModeState == null)
            {
                var page = new ChooseModePage(BusinessLayerProvider);
                setAppearance(page);
                page.ApplyStyle(_style);
                _chooseModeState = new ChooseModeState(page, previousState, BusinessLayerProvider, this);
            }

            return _chooseModeState;
        }

        /// <summary>
        /// A password that expires soon is asked for like one that must be changed.
        /// </summary>
        public ChangeCredentialsState GetChangeCredentialsState(IState previousState, CredentialTraits credentialTraits, string description = "")
        {
            if (previousState == null)
            {
                _changeCredentialsState = null;
                previousState = GetLoginState();
            }

            if (_changeCredentialsState == null || _changeCredentialsState.PreviousState != previousState)
            {
                var securityManager = BusinessLayerProvider.MainSecurityManager;
                var usernameMustBeChanged = credentialTraits.UsernameMustBeChanged;
                var passwordMustBeChanged = credentialTraits.PasswordMustBeChanged || credentialTraits.PasswordExpiresSoon;
                var page = new ChangeCredentialsPage
                {
                    Description = description,
                    SecurityManager = securityManager,
                    Requirements = securityManager.UserAccountPolicy.GetAllRequirements(usernameMustBeChanged, passwordMustBeChanged),
                    UsernameMustBeChanged = usernameMustBeChanged,
                    PasswordMustBeChanged = passwordMustBeChanged
                };
                setAppearance(page);
                page.ApplyStyle(_style);
                _changeCredentialsState = new ChangeCredentialsState(page, previousState, BusinessLayerProvider, this);
            }

            return _changeCredentialsState;
        }

        public RevertState GetRevertState(IState previousState, IBackupBusinessLayerProvider businessLayerProvider)
        {
            if (_revertState == null || _revertState.PreviousState != previousState)
            {
                _revertState = new RevertState(createRevertPage(), previousState, this, businessLayerProvider, CONFIG_REPO,
                    RevertState.FirstRevisionChecker, RevertState.FirstRevisionCheckerObsolete);
            }

            return _revertState;
        }

        /// <summary>
        /// The shared database keeps no infrastructure marker, so every revision is offered.
        /// </summary>
        public RevertState GetRevertShdState(IState previousState, IBackupBusinessLayerProvider businessLayerProvider)
        {
            if (_revertShdState == null || _revertShdState.PreviousState != previousState)
            {
                _revertShdState = new RevertState(createRevertPage(), previousState, this, businessLayerProvider, SHARED_CONFIG_REPO, null);
            }

            return _revertShdState;
        }

        /// <summary>
        /// forRename marks the backup made before a rename, whose result leads on to the rename.
        /// </summary>
        public BackupState GetBackupState(IState previousState, IBackupBusinessLayerProvider businessLayerProvider, bool forRename)
        {
            if (_backupState == null || _backupState.PreviousState != previousState)
            {
                var page = new BackupPage(businessLayerProvider.HostNames);
                setAppearance(page);
                page.ApplyStyle(_style);
                _backupState = new BackupState(page, previousState, this, businessLayerProvider, forRename);
            }

            return _backupState;
        }

        public RestoreState GetRestoreState(IState previousState, IBackupBusinessLayerProvider businessLayerProvider)
        {
            if (_restoreState == null || _restoreState.PreviousState != previousState)
            {
                var page = new RestorePage(businessLayerProvider.HostNames);
                setAppearance(page);
                page.ApplyStyle(_style);
                _restoreState = new RestoreState(page, previousState, this, businessLayerProvider);
            }

            return _restoreState;
        }

        public RenameServerWarningState GetRenameWarningState(IState previousState, IBackupBusinessLayerProvider businessLayerProvider)
        {
            if (_renameWarningState == null || _renameWarningState.PreviousState != previousState)
            {
                var page = new RenameServerWarningPage();
                setAppearance(page);
                page.ApplyStyle(_style);
                _renameWarningState = new RenameServerWarningState(page, previousState, this, businessLayerProvider);
            }

            return _renameWarningState;
        }

        public RenameState GetRenameState(IState previousState, IBackupBusinessLayerProvider businessLayerProvider)
        {
            if (_renameState == null || _renameState.PreviousState != previousState)
            {
                var page = new RenameServerPage();
                setAppearance(page);
                page.ApplyStyle(_style);
                _renameState = new RenameState(page, previousState, this, businessLayerProvider);
            }

            return _renameState;
        }

        /// <summary>
        /// Each result gets a new page, as the continue button differs between operations.
        /// </summary>
        public OperationResultState GetOperationResultState(string header, string status, IBackupBusinessLayerProvider businessLayerProvider, bool showContinueButton)
        {
            var page = new OperationResultPage();
            setAppearance(page);
            page.ApplyStyle(_style);
            var state = new OperationResultState(page, this, businessLayerProvider, null, showContinueButton);
            state.SetStatus(status, header);
            return state;
        }

        /// <summary>
        /// The backup made before a rename shows its result and goes on to the rename.
        /// </summary>
        public OperationResultState GetBackupResultForRenameState(IState previousState, string header, string status, IBackupBusinessLayerProvider businessLayerProvider)
        {
            var page = new OperationResultPage();
            setAppearance(page);
            page.ApplyStyle(_style);
            var state = new BackupResultForRenameState(page, previousState, this, businessLayerProvider);
            state.SetStatus(status, header);
            return state;
        }

        public void SetProgressWindowAppearance(Control progressWindow)
        {
            setAppearance(progressWindow);
        }

        private RevertPage createRevertPage()
        {
            var page = new RevertPage();
            setAppearance(page);
            page.ApplyStyle(_style);
            return page;
        }

        private void setAppearance(Control control)
        {
            _appearanceSetter.SetAppearance(control);
        }
    }
}
