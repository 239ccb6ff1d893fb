namespace DRAREREX.System.Configuration.Controllers
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Journals;
    using DRAREREX.BusinessLayer.Contracts.Security;
    using Norvivio.Bl.Events;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using garvito.ngp.BusinessLayer;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

    /// <summary>
    /// A node that tells, type by type, whether children may be made under it (the older nodes asked it so).
    /// </summary>
    public interface IChildCreationAvailabilityByType
    {
        bool IsChildCreationAvailable(DisplayableObjectType type);
    }

    /// <summary>
    /// The older callers' question to any node of the tree: nodes that do not tell allow none.
    /// </summary>
    public static class ChildCreationAvailabilityExtensions
    {
        public static bool IsChildCreationAvailable(this IDisplayableObject node, DisplayableObjectType type)
        {
            var byType = node as IChildCreationAvailabilityByType;
            return byType != null && byType.IsChildCreationAvailable(type);
        }
    }

    /// <summary>
    /// The members the older generation of nodes (the typed device, notifier and export-agent nodes over
    /// garvito.ngp.BusinessLayer's objects) override and call: a descriptor made by name, the naming service, the audit
    /// events of an apply, and the device a node belongs to.
    /// </summary>
    public partial class BaseConfigurableObject<T> : IChildCreationAvailabilityByType
    {
        /// <summary>
        /// Whether children of the given type may be made under the node.
        /// </summary>
        public bool IsChildCreationAvailable(DisplayableObjectType type)
        {
            return _childCreationAvailability.TryGetValue(type, out var isAllowed) && isAllowed;
        }

        protected const string DEFAULT_DESCRIPTOR_NAME = "Default";

        /// <summary>
        /// The descriptor of the given name; the node's descriptor is the default one (CreateDescriptor asks for it).
        /// </summary>
        protected virtual IBaseObjectDescriptor CreateDescriptorBy(string name)
        {
            return null;
        }

        /// <summary>
        /// Lets go of the descriptor; the next read makes it again.
        /// </summary>
        protected void RemoveDescriptorBy(string name)
        {
            Descriptor = null;
        }

        /// <summary>
        /// Takes a name given to the node; a node whose name the naming service makes reads it again.
        /// </summary>
        protected virtual void ProcessNewDisplayName(string newDisplayName)
        {
            DisplayName = newDisplayName;
        }

        /// <summary>
        /// Set when saved settings should be read back from the device.
        /// </summary>
        protected bool RemoteSettingsRequestRequired { get; set; }

        /// <summary>
        /// Runs when the device's settings were read back: the node drops what it made from the former ones.
        /// </summary>
        protected virtual void OnRemoteSettingsReceived()
        {
            RemoteSettingsRequestRequired = false;
            ResetDescriptorProperties(true);
        }

        /// <summary>
        /// The IP device the node's object belongs to; none by default.
        /// </summary>
        public virtual IIpDevice GetIpDevice()
        {
            return null;
        }

        /// <summary>
        /// The node's own picture, for nodes whose object brings one; none by default.
        /// </summary>
        public virtual global::System.Drawing.Image Icon => null;

        protected IObjectNamingService NamingService => ServiceLocator.GetInstanceOrDefault<IObjectNamingService>();

        protected AuditEventFactory AuditEventFactory => new AuditEventFactory(ServiceLocator.GetInstance<ISecurityManager>());

        /// <summary>
        /// Sends an audit record of the apply through the audit journal of the node's domain, when the business layer
        /// offers one.
        /// </summary>
        protected void AddAuditEvent(AuditEvent auditEvent)
        {
            var journal = ServiceLocator.GetInstanceOrDefault<DRAREREX.BusinessLayer.Contracts.Journals.IAuditJournalService>();
            if (journal != null)
                journal.AddEvent(auditEvent);
        }

        /// <summary>
        /// The modified properties of the descriptor: name, caption and the value shown for it.
        /// </summary>
        protected IEnumerable<AuditEventFactory.Setting> GetModifiedPropertiesNamesAndValues()
        {
            var descriptor = Descriptor;
            if (descriptor == null)
                return Enumerable.Empty<AuditEventFactory.Setting>();

            return descriptor.Properties.Where(property => property.IsModified())
                .Select(property => new AuditEventFactory.Setting(property.Name, property.DisplayName,
                    property.Converter.ConvertToString(property.GetValue(descriptor))))
                .ToList();
        }
    }
}
