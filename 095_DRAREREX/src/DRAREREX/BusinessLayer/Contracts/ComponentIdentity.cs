/*
 * Builds a component's identity: a name, a DisplayId, a display name and a combined label. The
 * type-based constructors ask an IObjectNamingService, fetched from ServiceLocator, for the
 * display name. The other constructors copy the three values from an AcfaComponent, TextSource or
 * ArchiveBinding. Every public constructor ends in SetIdentity, which derives DisplayIdWithName.
 * Equality and hashing use Name only, compared case-insensitively.
 */
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class ComponentIdentity : IComponentIdentity
    {
        /// <summary>
        /// Leaves all four properties null until a derived type calls SetIdentity.
        /// </summary>
        protected ComponentIdentity()
        {
        }
        
        public ComponentIdentity(ComponentType type, string name, string displayId, string displayName)
        {
            // The naming service is resolved from ServiceLocator on each call, and its result
            // replaces the passed display name.
            displayName = getNamingService().GetDisplayNameOrDefault(type, displayName);

            SetIdentity(name, displayId, displayName);
        }
        
        public ComponentIdentity(UnitType unitType, string name, string displayId, string displayName)
        {
            displayName = getNamingService().GetDisplayNameOrDefault(unitType, displayName);

            SetIdentity(name, displayId, displayName);
        }

        public ComponentIdentity(AcfaComponent component)
        {
            // A null component yields null name, id and display name instead of throwing.
            SetIdentity(component?.AccessPoint, component?.DisplayId, component?.DisplayName);
        }
        
        public ComponentIdentity(TextSource component)
        {
            // Unlike the AcfaComponent overload, component must not be null here; likewise binding
            // and binding.Archive must not be null in the next constructor.
            SetIdentity(component.AccessPoint, component.DisplayId, component.DisplayName);
        }

        public ComponentIdentity(ArchiveBinding binding)
        {
            SetIdentity(binding.Archive.AccessPoint, binding.Archive.DisplayId, binding.Archive.DisplayName);
        }
            
        protected void SetIdentity(string name, DisplayId displayId, string displayName)
        {
            // Example: id 12 and name Door give "12.Door", while a null or empty id leaves just
            // the display name.
            var displayIdWithName = !string.IsNullOrEmpty(displayId) ? $"{displayId}.{displayName}" : displayName;

            SetIdentity(name, displayId, displayName, displayIdWithName);
        }
    
        /// <summary>
        /// Stores the combined label exactly as given, so a derived type can set it apart from the
        /// id-dot-name rule.
        /// </summary>
        protected void SetIdentity(string name, DisplayId displayId, string displayName, string displayIdWithName)
        {
            Name = name;
            DisplayId = displayId;
            DisplayName = displayName;
            DisplayIdWithName = displayIdWithName;
        }

        private IObjectNamingService getNamingService()
        {
            return ServiceLocator.GetInstance<IObjectNamingService>();
        }

        public string Name { get; private set; }
        
        public DisplayId DisplayId { get; private set; }
        
        public string DisplayName { get; private set; }

        public string DisplayIdWithName { get; private set; }

        public virtual bool Equals(IComponentIdentity other)
        {
            // Only Name counts, compared with OrdinalIgnoreCase; DisplayId and both display
            // strings are ignored.
            return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            IComponentIdentity identity;
            // Only an object that TryCast turns into an IComponentIdentity goes on to the name
            // comparison; anything else is unequal.
            return obj.TryCast<IComponentIdentity>(out identity) && Equals(identity);
        }

        /// <summary>
        /// Uses Name only, with the OrdinalIgnoreCase comparison Equals uses, so names that differ
        /// only in case hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }
    }
}
