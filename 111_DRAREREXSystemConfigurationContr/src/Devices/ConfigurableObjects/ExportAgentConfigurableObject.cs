/*
 * Configuration-tree object for an export agent attached to a host. Its property descriptor is
 * built from settings fetched each time a descriptor is created, and the same settings object is
 * later saved or updated. Applying changes depends on the state. In Adding state the agent is
 * deleted from the parent host's ExportAgents with a remove audit event, and the object moves to
 * Removing. In Modified state one setup audit event is written for each modified property and the
 * settings are saved. Cancel in Modified state calls Update on modified settings; in Adding state
 * it switches to Modified before the base cancel runs.
 */
using System.Threading.Tasks;
using System;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// Класс, представляющий настройки выгрузки аудита на почту.
    /// </summary>
    public class ExportAgentConfigurableObject : BaseConfigurableObject<IMMExportAgent>
    {
        #region Fields

        private ISettings _exportAgentSettings;
        /// <summary>
        /// Used only to build the descriptor; applying changes uses the Host found as this object's
        /// parent in the tree instead.
        /// </summary>
        private readonly IHost _host;

        #endregion
        #region Constructor

        public ExportAgentConfigurableObject(IMMExportAgent exportAgent, IHost host)
            : base(exportAgent, exportAgent.DisplayId, exportAgent.DisplayNameOrDefault(), DisplayableObjectType.ExportAgentObject)
        {
            _host = host;
        }
        #endregion

        #region Overrides

        protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
        {
            // Every call replaces the stored settings, so a later save or update acts on the
            // settings shown by the latest descriptor; null settings give no descriptor.
            _exportAgentSettings = BusinessObject.GetSettingsSafely();

            if (_exportAgentSettings == null)
                return null;

            return new DRAREREX.System.Configuration.Controllers.Devices.Descriptors.ExportAgentTypeDescriptor(_exportAgentSettings, _host);
        }

        public override void CancelChanges()
        {
            if (CurrentState == ConfigurableObjectState.Modified)
            {
                try
                {
                    // Update is called only when settings exist and report changes; a failure is
                    // registered and the base cancel still runs.
                    if (_exportAgentSettings != null && _exportAgentSettings.IsModified)
                        _exportAgentSettings.Update();
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, "[EmailExportAgentConfigurableObject] Unable to update configuration.");
                }
            }
            else 
                if (CurrentState == ConfigurableObjectState.Adding)
                    CurrentState = ConfigurableObjectState.Modified;
            base.CancelChanges();
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // Without a parent Host node whose business object is an IHost, the method returns
            // before base.ProcessApplyChanges runs.
            IConfigurableObject parentHost = GetParentOfType(DisplayableObjectType.Host, false);
            if (parentHost == null)
                return;

            IHost host = parentHost.BusinessObject as IHost;
            if (host == null)
                return;

            if (CurrentState == ConfigurableObjectState.Adding)
            {
                try
                {
                    IMMExportAgent exportAgent = BusinessObject;
                    // The remove audit event is added before Delete, so it is recorded even when
                    // Delete throws; in that case the exception is registered and the state stays
                    // Adding.
                    AddAuditEvent(AuditEventFactory.CreateExportAgentRemoveEvent(
                        NamingService.GetDisplayName(exportAgent),
                        host.GetDisplayName()));

                    host.ExportAgents.Delete(exportAgent);
                    CurrentState = ConfigurableObjectState.Removing;
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, "[ExportAgentConfigurableObject]: Can't remove exportAgent");
                }
            }
            else
                if (CurrentState == ConfigurableObjectState.Modified)
                {
                    try
                    {
                        if (_exportAgentSettings != null && _exportAgentSettings.IsModified)
                        {
                            // One setup audit event is added for each modified property name and
                            // value, and all of them are added before Save.
                            foreach (AuditEventFactory.Setting setting in GetModifiedPropertiesNamesAndValues())
                                AddAuditEvent(AuditEventFactory.CreateExportAgentSetupEvent(
                                setting,
                                NamingService.GetDisplayName(BusinessObject),
                                host.GetDisplayName()));

                            _exportAgentSettings.Save();
                        }
                    }
                    catch (Exception ex)
                    {
                        Guard.RegisterException(ex, "[ExportAgentConfigurableObject] Unable to save configuration.");
                    }
                }

            // Reached in every state once a parent host was found, including after a caught
            // exception.
            await base.ProcessApplyChanges(progressTracker);
        }

        protected override void ProcessNewDisplayName(string newDisplayName)
        {
            // The new name passed in is not used; the display name is read back from the naming
            // service, and nothing changes when NamingService is null.
            if (NamingService != null)
                DisplayName = NamingService.GetDisplayName(BusinessObject);
        }
        #endregion
    }
}
