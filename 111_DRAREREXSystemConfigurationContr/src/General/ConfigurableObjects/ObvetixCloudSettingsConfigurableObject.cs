/*
 * Shows and changes whether this server is bound to the DRAREREX Cloud. When the object becomes
 * Active, and again on an agent reconnection while it is active, it asks the cloud proxy for the
 * binding configuration and pushes the cloud URL, the bound state and the proxy settings to the
 * editor. The editor's connect requests either bind with the entered token or unbind, then
 * re-query the status or show an error state. A disconnection marks the editor as not bound
 * without any query. Editor updates are skipped until CreateEditor has run.
 */
using System;
using System.Threading.Tasks;
using Norvivio.Bl.Cloud;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    public class ObvetixCloudSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<ObvetixCloudSettings>
    {
        private readonly CloudServiceProxy _cloudServiceProxy;
        private ObvetixCloudSetingsEditor _editor;
        private bool _active;

        private ObvetixCloudSettingsConfigurableObject(ObvetixCloudSettings obvetixCloudSettings, IRootContainer root)
            : base(obvetixCloudSettings, StringResources.ObvetixCloudSetingsEditor_CaptionFormat("DRAREREX Cloud"), DisplayableObjectType.ObvetixCloudConfiguration, new ConfigurationManager())
        {
            _cloudServiceProxy = new CloudServiceProxy(root);
            // The subscription is passed to AddDisposable instead of being kept in a field.
            AddDisposable(root.NotificationService.ArpAgentStateChangedEvent.Connect().Subscribe(onArpAgentStateChanged));
        }

        public bool Active
        {
            get { return _active; }
            // Only a change from false to true triggers a status query. Setting true again while
            // already active does nothing, and the returned task is not awaited.
            set
            {
                if (_active != value)
                {
                    _active = value;
                    if (_active)
                        checkStatus();
                }
            }
        }

        public override void Dispose()
        {
            if (_editor != null)
            {
                _editor.ConnectRequested -= editor_ConnectRequested;
            }
            base.Dispose();
        }

        private Task checkStatus()
        {
            return CallHelper.AsyncMarshalToUiIfRequired(async () =>
            {
                try
                {
                    // The result pairs the binding info (Key) with the proxy configuration
                    // (Value); the domain-added flag decides between Bound and NotBound.
                    var bindingConfig = await _cloudServiceProxy.GetBindingConfigurationAsync();
                    BusinessObject.CloudUrl = bindingConfig.Key.CloudUrl;
                    updateEditor(bindingConfig.Key.IsDomainAdded ? EObvetixCloudStatus.Bound : EObvetixCloudStatus.NotBound, bindingConfig.Value);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Unknown error when bind to DRAREREX Cloud");
                    // No proxy configuration is passed on failure, so the editor's proxy fields
                    // are not refilled, and the token is cleared because the status is not Bound.
                    updateEditor(EObvetixCloudStatus.Error);
                }
            });
        }

        public static ObvetixCloudSettingsConfigurableObject Create(IRootContainer root)
        {
            return new ObvetixCloudSettingsConfigurableObject(new ObvetixCloudSettings(), root);
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            _editor = new ObvetixCloudSetingsEditor();
            _editor.ConnectRequested += editor_ConnectRequested;
            return _editor;
        }

        private void updateEditor(EObvetixCloudStatus status, ProxyConfig proxyConfig = null)
        {
            // Results that arrive before CreateEditor has run are dropped.
            if (_editor == null)
                return;
            _editor.BusinessObject = BusinessObject;
            _editor.Status = status;
            
            if (proxyConfig != null)
            {
                _editor.FillProxyFileds(proxyConfig);
            }
            
            // Every status except Bound clears the token, so error and not-bound states never
            // leave the previous token in the editor.
            if (status != EObvetixCloudStatus.Bound)
            {
                _editor.ClearToken();
            }
        }

        private async void editor_ConnectRequested(object sender, DataEventArgs<EObvetixCloudStatus> args)
        {
            // Starts as DrCloudError (an invalid token), so a status other than Binding or UnBinding is reported as
            // an invalid token.
            var result = EDomainOperationResult.DrCloudError;
            switch (args.Data)
            {
                case EObvetixCloudStatus.Binding:
                    Log.Debug("Start bind domain with token");
                    // A proxy of type None is sent as a fresh ProxyConfig rather than the stored
                    // one. The proxy and cloud URL are changed before the bind call is made.
                    await _cloudServiceProxy.ChangeProxyConfigurationAsync(BusinessObject.Proxy.Type == ProxyConfig.Types.EProxyType.None ? new ProxyConfig() : BusinessObject.Proxy, BusinessObject.CloudUrl);
                    // The token is read from the editor's own business object, not from this
                    // object's BusinessObject.
                    result = await _cloudServiceProxy.BindServerAsync(_editor.BusinessObject.Token);
                    break;
                
                case EObvetixCloudStatus.UnBinding:
                    Log.Debug("Start unbind domain");
                    await _cloudServiceProxy.UnBindServerAsync();
                    _editor.ClearToken();
                    result = EDomainOperationResult.DrOk;
                    break;
            }
            
            // Success and already-bound both re-query, so the editor shows the state the cloud
            // reports. Any result not listed here leaves the editor unchanged.
            switch (result)
            {
                case EDomainOperationResult.DrOk:
                    await checkStatus();
                    break;
                
                case EDomainOperationResult.DrAlready:
                    await checkStatus();
                    break;
                
                case EDomainOperationResult.DrInternalError:
                    Log.Error("Couldn't bind to DRAREREX Cloud. Internal error.");
                    CallHelper.AsyncMarshalToUiIfRequired(() =>
                    {
                        updateEditor(EObvetixCloudStatus.InternalError);
                    });
                    break;
                
                case EDomainOperationResult.DrCloudError:
                    Log.Error("Couldn't bind to DRAREREX Cloud. The entered token is incorrect");
                    CallHelper.AsyncMarshalToUiIfRequired(() =>
                    {
                        updateEditor(EObvetixCloudStatus.InvalidToken);
                    });
                    break;
            }
        }

        private void onArpAgentStateChanged(ArpAgentStateChangedEvent stateChangedEvent)
        {
            // A lost agent connection marks the editor as not bound straight away without a query;
            // a restored connection re-queries only while the object is active.
            if (!stateChangedEvent.Connected)
            {
                CallHelper.AsyncMarshalToUiIfRequired(() => updateEditor(EObvetixCloudStatus.NotBound));
                return;
            }
            if (_active)
                checkStatus();
        }
    }
}
