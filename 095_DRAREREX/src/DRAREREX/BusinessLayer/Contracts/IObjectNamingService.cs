using System.Collections.ObjectModel;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Overloads are chosen by the argument's static type at compile time. An object typed only as
    /// INamedComponent goes to the INamedComponent overload, even if it also implements a more
    /// specific interface.
    /// </summary>
    public partial interface IObjectNamingService
    {
        string GetDisplayNameOrDefault(UnitType type, string displayName);

        string GetDisplayNameOrDefault(ComponentType type, string displayName);

        string GetDefaultName(ComponentType type);

        /// <summary>
        /// Read-only view, so callers cannot change the default names through it.
        /// </summary>
        ReadOnlyDictionary<UnitType, string> DefaultUnitDisplayNames { get; }

        string GetDisplayName(IMicrophone mic);

        string GetDisplayName(IRay sensor);

        string GetDisplayName(IRelay relay);

        string GetDisplayName(IArchive archive);

        string GetDisplayName(IDetector detector);

        string GetDisplayName(INamedComponent namedComponent);

        /// <summary>The name of the IP device the factory method creates (the device template's name).</summary>
        string GetDisplayName(IConfigurableFactoryMethod factoryMethod);

        /// <summary>
        /// The component's name as shown without its display id; the forms with a name give the
        /// display id and name to use in place of the component's own.
        /// </summary>
        string GetDisplayNameWithoutId(INamedComponent component);

        string GetDisplayNameWithoutId(INamedComponent component, string displayName);

        /// <summary>
        /// The display id and name joined, e.g. "5.Door"; the default type name stands for an empty name.
        /// </summary>
        string GetShortDisplayName(INamedComponent component);

        string GetShortDisplayName(INamedComponent component, DisplayId displayId, string displayName);
    }
}
