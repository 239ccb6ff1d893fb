/*
 * Builds read-only-style property-grid entries describing one node (host) unit, all under a single
 * numbered host category. The root container for the unit's domain is resolved once, in the
 * constructor, and supplies node platform info, host status and license text. Build adds the
 * server name, client version, host status and license status entries. Server and drivers versions
 * are added only when platform info for the node is found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System.Diagnostics.CodeAnalysis;
using Norvivio.Bl.Events;
using DynamicData.Kernel;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// Свойства Node
    /// </summary>
    public class NodeProperties : IPropertyBuilder, IObjectDescriptorExtender
    {
        private readonly IUnitTypeDescriptor _nodeUnit;
        private readonly IRootContainer _root;
        /// <summary>
        /// Lazy, so the localized category text is read on first use; every descriptor then shares
        /// this one instance.
        /// </summary>
        private readonly Lazy<CategoryAttribute> _categoryAttribute;

        /// <summary>
        /// Needs the service locator to supply an IBusinessLayerProvider that has a root for the
        /// unit's domain.
        /// </summary>
        public NodeProperties(IUnitTypeDescriptor nodeObject)
        {
            _nodeUnit = nodeObject;
            _root = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_nodeUnit.Domain);
            this._categoryAttribute = new Lazy<CategoryAttribute>(() => new CategoryAttribute(string.Format("1. {0}", StringResources.DeviceConfigurableObjectFactory_Host)));
        }

        /// <summary>
        /// Appends to the caller's list in a fixed order: name, client version, then the optional
        /// two, then host and license status.
        /// </summary>
        public void Build(List<PropertyDescriptor> properties)
        {
            PlatformInfo nodeInfo = getNodeInfo();
            properties.Add(createServerNameProperty());
            properties.Add(createClientVersionProperty());

            // No platform info means no server or drivers version rows.
            if (nodeInfo != null)
            {
                properties.Add(createServerVersionProperty(nodeInfo));
                properties.Add(createDriversVersionProperty(nodeInfo));
            }

            properties.Add(createHostStatusProperty());
            properties.Add(createLicenseStatusProperty());
        }

        /// <summary>
        /// Looks the node up by the string form of its DisplayId; a missing entry gives null
        /// through ValueOrDefault and the null-conditional.
        /// </summary>
        private PlatformInfo getNodeInfo()
        {
            return _root.DomainComponentCollections.Nodes.Lookup(_nodeUnit.DisplayId.ToString()).ValueOrDefault()
                ?.PlatformInfo;
        }

        private ValuePropertyDescriptor createServerNameProperty()
        {
            return createPropertyDescriptor(PropertyName.DisplayId,
                StringResources.HostInfoControl_ServerName,
                _nodeUnit.DisplayId);
        }

        private ValuePropertyDescriptor createServerVersionProperty(PlatformInfo nodeInfo)
        {
            return createPropertyDescriptor("ServerVersion",
                StringResources.HostInfoControl_ServerVersion,
                nodeInfo.ServerVersion?.ToString() ?? "");
        }

        private ValuePropertyDescriptor createClientVersionProperty()
        {
            // Entry assembly version followed by the process bitness, for example the version then
            // " x64" in a 64-bit process. A null version leaves only the leading space and
            // bitness.
            return createPropertyDescriptor("ClientVersion",
                StringResources.HostTypeDescriptor_ClientVersionFormat("IntellectX"),
                global::System.Reflection.Assembly.GetEntryAssembly().GetName().Version?.ToString() + " " +
                (Environment.Is64BitProcess ? "x64" : "x32"));
        }

        private ValuePropertyDescriptor createDriversVersionProperty(PlatformInfo nodeInfo)
        {
            // Reads the driver pack addon key from the platform's additional info, or an empty
            // string if it is absent.
            return createPropertyDescriptor("DriversVersion",
                StringResources.PlatformInfoKeys_NorviVio__IPDriverPack,
                nodeInfo.AdditionalInfo.TryGetValue("addon__IPDriverPack", out string driversVersion) ? driversVersion : "");
        }

        private ValuePropertyDescriptor createHostStatusProperty()
        {
            var hostStatus = string.Empty;
            // Matches nodes by casting each Name to DisplayId. If no node matches, the status
            // stays empty rather than showing stopped.
            var textStatus = _root.DomainComponentCollections.Nodes.Items.FirstOrDefault(n => (DisplayId)n.Name == _nodeUnit.DisplayId)?.HostStatus;
            if (textStatus != null)
            {
                switch (textStatus.Status)
                {
                    case HostStatus.Types.EHostState.HostStarted:
                        hostStatus = StringResources.HostInfoControl_ServerStarted;
                        break;

                    case HostStatus.Types.EHostState.HostForbidden:
                        hostStatus = StringResources.HostInfoControl_ServerForbidden;
                        break;

                    case HostStatus.Types.EHostState.HostAlien:
                        hostStatus = StringResources.HostInfoControl_ServerAlien;
                        break;

                    // Any state other than started, forbidden or alien is shown as stopped.
                    default:
                        hostStatus = StringResources.HostInfoControl_ServerStopped;
                        break;

                }
            }
            return createPropertyDescriptor(
                "HostStatus",
                StringResources.HostInfoControl_HostStatus,
                hostStatus
            );
        }

        private ValuePropertyDescriptor createLicenseStatusProperty()
        {
            return createPropertyDescriptor(
                "LicenseStatus",
                StringResources.HostInfoControl_LicenseStatus,
                _root.License.LicenseStatusDescription
            );
        }

        /// <summary>
        /// Every descriptor gets its display name plus the shared category attribute, and passes
        /// true as the final Create argument.
        /// </summary>
        private ValuePropertyDescriptor createPropertyDescriptor(string name, string displayName, object value)
        {
            return ValuePropertyDescriptor.Create(name, value, new Attribute[]
            {
                new DisplayNameAttribute(displayName),
                _categoryAttribute.Value
            }, true);
        }
    }
}
