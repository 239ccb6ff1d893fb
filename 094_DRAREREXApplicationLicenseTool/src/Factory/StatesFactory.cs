/*
 * Builds and caches the licence tool's wizard states, each with its page, and hands callers one
 * instance per state kind. Every state is created lazily: the page is made, given the shared
 * appearance and then the style, and wrapped in a state that receives this factory so it can ask
 * for the next state. Most getters reuse the cached state while the requested previous state
 * matches and rebuild it otherwise. BusinessLayerFacade must be assigned before states that use it
 * are requested; assigning it clears part of the cache and subscribes to the provider's
 * broken-connection event, which disposes the provider and raises ConnectionBroken.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Application.LicenseTool.BusinessLayer;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.States;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using ObvetixBl = Norvivio.Bl;

namespace DRAREREX.Application.LicenseTool.Factory
{
    internal class StatesFactory
    {
        /// <summary>
        /// Fixed file name inside the user's temp folder where saveKey writes the activation key;
        /// every save targets this same path.
        /// </summary>
        private const string LICENSE_FILE_NAME = "License.key";

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<StatesFactory>();

        private ILicenseBusinessLayerProvider _businessLayerFacade;
        /// <summary>
        /// One cached state per wizard step; each stays null until its getter first runs, and a
        /// getter replaces it when it needs a new page.
        /// </summary>
        private LoginState                        _loginState;
        private ChooseLicenseUtilityModeState _chooseLicenseUtilityModeState;
        private AdvancedModeState                 _advancedModeState;
        private ActivationModeState               _activationModeState;
        private OperationResultState              _operationResultState;
        private RenameDomainState                 _renameDomainState;
        private LicenseKeySavingState             _licenseKeySavingState;
        private LicenseKeyLoadState               _licenseKeyLoadState;
        private LicenseKeyDeleteState             _licenseKeyDeleteState;
        private ActivationRequestSaveState        _activationRequestSaveState;
        private SerialNumberEnterState _serialNumberEnterState;
        private ChangeCredentialsState _changeCredentialsState;
        private LicenseRestrictionsState _licenseRestrictionsState;

        private readonly IWinFormControlAppearanceSetter _appearanceSetter;
        private readonly LicenseWizardViewStyle _style;

        public event EventHandler ConnectionBroken;
        
        /// <summary>
        /// Only appearanceSetter is checked for null; style and configurationStorage are stored as
        /// given, and no business layer is set yet.
        /// </summary>
        public StatesFactory(IWinFormControlAppearanceSetter appearanceSetter, LicenseWizardViewStyle style, ConfigurationStorage configurationStorage)
        {
            this._appearanceSetter = Guard.ArgumentNotNull(appearanceSetter, "appearanceSetter");

            this.ConfigurationStorage = configurationStorage;
            this._style = style;
        }

        public ILicenseBusinessLayerProvider BusinessLayerFacade
        {
            get { return this._businessLayerFacade; }
            // Each assignment subscribes the handler on the new provider and then drops the cached
            // mode choice, advanced, activation, key delete, result and credentials states, so the
            // next request rebuilds them against the new provider. The login, rename, key save and
            // load, request save, serial number and restrictions states are kept and reused while
            // their previous state matches.
            set
            {
                this._businessLayerFacade = value;
                this._businessLayerFacade.ConnectionToSponsorHostBroken += this.businessLayer_ConnectionToSponsorHostBroken;
                this.initAllStates();                
            }
        }

        public ConfigurationStorage ConfigurationStorage { get; }

        private void initAllStates()
        {
            this._chooseLicenseUtilityModeState = null;
            this._advancedModeState = null;
            this._activationModeState = null;
            this._licenseKeyDeleteState = null;
            this._operationResultState = null;
            this._changeCredentialsState = null;
        }

        /// <summary>
        /// Created once and never cleared, so every caller shares the same login page; other
        /// getters use it as the starting previous state.
        /// </summary>
        public LoginState GetLoginState()
        {
            if (this._loginState != null)
            {
                return this._loginState;
            }

            var page = new LoginPage();
            this._appearanceSetter.SetAppearance(page);
            page.ApplyStyle(this._style);

            this._loginState = new LoginState(page, this);

            return this._loginState;
        }

        /// <summary>
        /// A null previous state means starting over from login: the cached state is dropped and
        /// the login state becomes the previous one. With a non-null previous state, a cached state
        /// is returned as is, so its description, requirements and previous state remain those of
        /// the call that built it.
        /// </summary>
        public ChangeCredentialsState GetChangeCredentialsState(IState previousState, ObvetixBl.Auth.CredentialTraits credentialTraits, string description = "")
        {
            if (previousState == null)
            {
                this._changeCredentialsState = null;
                previousState = this.GetLoginState();
            }

            var securityManager = this._businessLayerFacade.MainSecurityManager;
            var usernameMustBeChanged = credentialTraits.UsernameMustBeChanged;
            // A password that only expires soon is treated like one that must be changed, so the
            // page asks for a new password in both cases.
            var passwordMustBeChanged = credentialTraits.PasswordMustBeChanged || credentialTraits.PasswordExpiresSoon;

            if (this._changeCredentialsState == null)
            {
                string requirements = securityManager.UserAccountPolicy.GetAllRequirements(usernameMustBeChanged, passwordMustBeChanged);
                var page = new ChangeCredentialsPage
                               {
                                   Description = description,
                                   SecurityManager = securityManager,
                                   Requirements = requirements,
                                   UsernameMustBeChanged = usernameMustBeChanged,
                                   PasswordMustBeChanged = passwordMustBeChanged
                               };
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._changeCredentialsState = new ChangeCredentialsState(page, previousState, this._businessLayerFacade, this);
            }

            return this._changeCredentialsState;
        }

        /// <summary>
        /// A null previous state resets both the mode choice and operation result states and
        /// anchors the chain on the login state. Callers passing a non-null previous state rely on
        /// the login state having been created earlier, since UpdateLicenseState is called on it on
        /// every request.
        /// </summary>
        public ChooseLicenseUtilityModeState GetChooseLicenseUtilityModeState(IState previousState)
        {
            if (previousState == null)
            {
                this._chooseLicenseUtilityModeState = null;
                this._operationResultState = null;
                previousState = this.GetLoginState();
            }

            this._loginState.UpdateLicenseState();

            if (this._chooseLicenseUtilityModeState == null)
            {
                var page = new ChooseLicenseUtilityModePage(this._businessLayerFacade.CurrentHostProductTypeLocalizedString);
                this._chooseLicenseUtilityModeState = new ChooseLicenseUtilityModeState(page, previousState, this.BusinessLayerFacade, this);
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);
            }

            if (previousState != null)
            {
                // A reused state must have been built with this same previous state; passing a
                // different one fails the check instead of triggering a rebuild as in the other
                // getters.
                Guard.Verify(this._chooseLicenseUtilityModeState.PreviousState == previousState, "Previous state was created without state factory");
            }

            return this._chooseLicenseUtilityModeState;
        }

        /// <summary>
        /// The mode choice as right after login, with the login state before it.
        /// </summary>
        public ChooseLicenseUtilityModeState GetChooseLicenseUtilityModeState()
        {
            return this.GetChooseLicenseUtilityModeState(null);
        }

        /// <summary>
        /// Rebuilt whenever the previous state differs from the one the cached state was made with,
        /// so alternating between two callers creates a new page each time.
        /// </summary>
        public ActivationModeState GetActivationModeState(IState previousState, ILicenseBusinessLayerProvider bl)
        {
            if ((this._activationModeState == null) || (this._activationModeState.PreviousState != previousState))
            {
                var page = new ActivationModePage();
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._activationModeState = new ActivationModeState(page, previousState, this, bl);
            }

            return this._activationModeState;
        }

        public AdvancedModeState GetAdvancedModeState(IState previousState, ILicenseBusinessLayerProvider bl)
        {
            if ((this._advancedModeState == null) || (this._advancedModeState.PreviousState != previousState))
            {
                // The page gets the provider's product type only for a system upgrade; otherwise
                // ProductType.None is passed. The domain name is read from bl once, when the state
                // is made.
                var productType = bl.IsSystemUpgrade ? bl.ProductType : DRAREREX.BusinessLayer.Contracts.ProductType.None;

                var page = new AdvancedModePage(productType);
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._advancedModeState = new AdvancedModeState(page, previousState, this, bl.DomainName);
            }

            return this._advancedModeState;
        }

        /// <summary>
        /// A single result state that does not depend on the previous state; it is only rebuilt
        /// after initAllStates or a null-previous mode choice request clears it.
        /// </summary>
        public OperationResultState GetOperationResultState()
        {
            if (this._operationResultState == null)
            {
                var page = new OperationResultPage();
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);
                this._operationResultState = new OperationResultState(page, this.BusinessLayerFacade, this);
            }

            return this._operationResultState;
        }

        /// <summary>
        /// Writes the header and status into the shared result state on each call, so anyone
        /// already holding that state sees the new text too.
        /// </summary>
        public OperationResultState GetOperationResultState(string header, string status)
        {
            var state = this.GetOperationResultState();
            state?.SetStatus(status, header, false, null);
            return state;
        }

        public RenameDomainState GetRenameDomainState(IState previousState, string domainName)
        {
            if ((this._renameDomainState == null) || (this._renameDomainState.PreviousState != previousState))
            {
                var page = new RenameDomainPage(new DomainNameValidator(), domainName);
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._renameDomainState = new RenameDomainState(page, previousState, this.BusinessLayerFacade, this);
            }

            return this._renameDomainState;
        }

        /// <summary>
        /// The key is written to the temp file before the cache is checked, so each call saves a
        /// fresh copy and the page's KeyPath is set again even on reuse. If building the page or
        /// state throws, the error is logged and the field keeps its old value, so the result can
        /// be null when nothing was cached.
        /// </summary>
        public IState GetSaveLicenseKeyState(IState state)
        {
            var keyPath = saveKey();

            if ((this._licenseKeySavingState == null) || (this._licenseKeySavingState.PreviousState != state))
            {
                try
                {
                    var page = new LicenseKeySavingPage();
                    this._appearanceSetter.SetAppearance(page);
                    page.ApplyStyle(this._style);

                    this._licenseKeySavingState = new LicenseKeySavingState(page, state, this.BusinessLayerFacade, this);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "GetSaveLicenseKeyState - " + "An error occurred in attempt to create save license state");
                }
            }

            if (this._licenseKeySavingState != null)
            {
                this._licenseKeySavingState.TypedPage.KeyPath = keyPath;
            }

            return this._licenseKeySavingState;
        }

        /// <summary>
        /// Returns the temp path even when saving fails, since failures are only logged, so the
        /// page may show a path with no fresh key behind it. The result is an empty string only if
        /// building the path itself throws.
        /// </summary>
        private string saveKey()
        {
            string keyPath = "";
            try
            {
                keyPath = Path.Combine(Path.GetTempPath(), LICENSE_FILE_NAME);
                this.BusinessLayerFacade.SaveActivationKey(this.BusinessLayerFacade.GetActivationKey(), keyPath);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetSaveLicenseKeyState - " + "an error occurred in attempt to save activation key");
            }
            return keyPath;
        }

        public IState GetLoadLicenseKeyState(IState state)
        {
            if ((this._licenseKeyLoadState == null) || (this._licenseKeyLoadState.PreviousState != state))
            {
                var page = new LicenseKeyLoadPage();
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._licenseKeyLoadState = new LicenseKeyLoadState(page, state, this.BusinessLayerFacade, this);
            }

            return this._licenseKeyLoadState;
        }

        /// <summary>
        /// The key is saved first only when the provider reports a saveable licence service status;
        /// otherwise KeyPath stays an empty string. The flag reaches the page only when a new page
        /// is built.
        /// </summary>
        public IState GetDeleteLicenseKeyState(IState state)
        {
            var saveLicenseFile = this._businessLayerFacade.IsSaveableLicenseServiceStatus();
            var keyPath = string.Empty;
            if (saveLicenseFile)
            {
                keyPath = this.saveKey();
            }

            if ((this._licenseKeyDeleteState == null) || (this._licenseKeyDeleteState.PreviousState != state))
            {
                var page = new LicenseKeyDeletePage(saveLicenseFile);
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._licenseKeyDeleteState = new LicenseKeyDeleteState(page, state, this.BusinessLayerFacade, this);
            }

            if (this._licenseKeyDeleteState != null)
            {
                this._licenseKeyDeleteState.TypedPage.KeyPath = keyPath;
            }

            return this._licenseKeyDeleteState;
        }

        /// <summary>
        /// descriptionText only reaches a newly built page, while requestPath is written to the
        /// page on every call.
        /// </summary>
        public IState GetActivationRequestSaveState(IState state, string requestPath, string descriptionText)
        {
            if ((this._activationRequestSaveState == null) || (this._activationRequestSaveState.PreviousState != state))
            {
                var page = new ActivationRequestSavePage(descriptionText);
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._activationRequestSaveState = new ActivationRequestSaveState(page, state, this.BusinessLayerFacade, this);
            }

            if (this._activationRequestSaveState != null)
            {
                this._activationRequestSaveState.TypedPage.KeyPath = requestPath;
            }

            return this._activationRequestSaveState;
        }

        /// <summary>
        /// The current serial number is refreshed from ProductId on each call, including when the
        /// cached state is reused.
        /// </summary>
        public IState GetSerialNumberEnterState(IState state)
        {
            if ((this._serialNumberEnterState == null) || (this._serialNumberEnterState.PreviousState != state))
            {
                var page = new SerialNumberEnterPage();
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);
                this._serialNumberEnterState = new SerialNumberEnterState(page, state, this);
            }

            if (this._serialNumberEnterState != null)
            {
                this._serialNumberEnterState.TypedPage.CurrentSerialNumber = this.BusinessLayerFacade.ProductId;
            }

            return this._serialNumberEnterState;
        }

        /// <summary>
        /// chooseSystemType and the extra constructor arguments only apply when a new page is
        /// built; the reuse branch passes just the serial number.
        /// </summary>
        public LicenseRestrictionsState GetLicenseRestrictionsState(IState previousState, string serialNumber, bool chooseSystemType)
        {
            if ((this._licenseRestrictionsState == null) || (this._licenseRestrictionsState.PreviousState != previousState))
            {
                var page = new LicenseRestrictionsPage(chooseSystemType);
                this._appearanceSetter.SetAppearance(page);
                page.ApplyStyle(this._style);

                this._licenseRestrictionsState = new LicenseRestrictionsState(page, previousState, this.BusinessLayerFacade, this, serialNumber, null, true);
            }
            else
            {
                // A reused page reloads the restrictions for this serial number.
                this._licenseRestrictionsState.SetParameters(serialNumber);
            }

            return this._licenseRestrictionsState;
        }

        /// <summary>
        /// Gives a progress window the same appearance as the wizard pages; the style is not
        /// applied here.
        /// </summary>
        public void SetProgressWindowAppearance(Control progressWindow)
        {
            this._appearanceSetter.SetAppearance(progressWindow);
        }

        /// <summary>
        /// The provider is disposed before ConnectionBroken is handed to CallHelper.Call, so
        /// subscribers see a disposed provider. The field still refers to it, and a new provider
        /// has to be assigned through BusinessLayerFacade before states can use one again.
        /// </summary>
        private void businessLayer_ConnectionToSponsorHostBroken(object sender, EventArgs e)
        {
            this._businessLayerFacade.Dispose();
            CallHelper.Call(this, this.ConnectionBroken);
        }
    }
}
