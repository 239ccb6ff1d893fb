/*
 * Template node in the configuration tree that creates a new export agent through a factory method
 * when changes are applied. It starts in Normal state with an empty id and a localized display
 * name, and its descriptor edits the factory's CreateParameters directly. In Adding state, both
 * apply and cancel only switch the node to Removing. Otherwise apply writes an add audit event,
 * creates the agent with Enabled set to true and switches to Removing. If that throws, the node
 * returns to Normal, and base.ProcessApplyChanges runs in both cases.
 */
using System.Threading.Tasks;
using System;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// Класс, представляющий шаблон настроек выгрузки аудита.
    /// </summary>
    public class ExportAgentTemplateConfigurableObject : BaseConfigurableObject<IConfigurableFactoryMethod>
    {
        #region Fields

        private readonly IHost _host;
        private readonly IConfigurableFactoryMethod _factoryMethod;

        #endregion

        #region Constructor

        public ExportAgentTemplateConfigurableObject(IConfigurableFactoryMethod factoryMethod, DisplayableObjectType deviceType, IHost host)
            : base(factoryMethod, String.Empty, String.Empty, deviceType, ConfigurableObjectState.Normal)
        {
            _factoryMethod = factoryMethod.ArgumentNotNull("factoryMethod");
            _host = host;

            DisplayName = StringResources.DeviceConfiguration_ExportAgentTemplate_Name;
        }

        #endregion

        #region Overrides

        protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
        {
            // Properties edited through this descriptor are the same CreateParameters the factory
            // later uses in CreateObjectWith.
            return new DRAREREX.System.Configuration.Controllers.Devices.Descriptors.ExportAgentTypeDescriptor(_factoryMethod.CreateParameters, _host);
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            if (CurrentState == ConfigurableObjectState.Adding)
            {
                // Returns without calling base.ProcessApplyChanges.
                CurrentState = ConfigurableObjectState.Removing;
                return;
            }

            try
            {
                // When the parent's business object is not an IHost, the audit event gets an empty
                // host name.
                var host = Parent.BusinessObject as IHost;
                //Notification
                AddAuditEvent(AuditEventFactory.CreateExportAgentAddEvent(
                                            DisplayName,
                                           host == null ? String.Empty : host.GetDisplayName()));

                // The factory calls customizeParameters with the creation parameters, so the new
                // agent is created with Enabled set to true.
                BusinessObject.CreateObjectWith(customizeParameters);
                CurrentState = ConfigurableObjectState.Removing;
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[ExportAgentTemplateConfigurableObject] Creating new notifier.");
                // After a failure the node goes back to Normal rather than Removing.
                CurrentState = ConfigurableObjectState.Normal;
            }

            await base.ProcessApplyChanges(progressTracker);
        }

        private void customizeParameters(IComponentCreationParameters p)
        {
            p.Enabled = true;
        }

        public override void CancelChanges()
        {
            if (CurrentState == ConfigurableObjectState.Adding)
            {
                CurrentState = ConfigurableObjectState.Removing;
                return;
            }

            base.CancelChanges();
        }
        #endregion
    }
}
