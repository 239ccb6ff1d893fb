/*
 * Holds a config unit's type and a dictionary of its property descriptors keyed by Id. It offers
 * typed get and set access, where the caller's member name is the default key. Reads and writes go
 * through the Optional-returning indexer, so a missing name never throws.
 */
using Norvivio.Bl.Config;
using Norvivio.Bl.Discovery;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DynamicData.Kernel;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Not Thread-safe!
    /// </summary>
    public class UnitFactory : BaseNotifyPropertyChanged, IUnitFactory
    {
        private readonly IDictionary<string, PropertyDescriptor> _properties;

        public UnitFactory(IConfigUnit configUnit)
        {
            if (configUnit == null)
                throw new ArgumentNullException(nameof(configUnit));
            Type = (UnitType)configUnit.Type;
            // ToDictionary throws if the unit has two properties with the same Id. Later
            // duplicates passed to AddProperty are skipped instead.
            _properties = configUnit.Properties.ToDictionary(p => p.Id);
        }

        #region IUnitFactory Members

        public virtual ESupportMode SupportedMode { get; set; } = ESupportMode.Executable;

        public UnitType Type { get; }

        public IEnumerable<PropertyDescriptor> Properties => _properties.Values;

        public Optional<PropertyDescriptor> this[string name]
            => _properties.Lookup(name);

        /// <summary>
        /// Both a missing name and a stored value that is not a T return default. For example, a
        /// stored int 5 read as string gives null.
        /// </summary>
        public T GetPropertyValue<T>([CallerMemberName] string? propertyName = null)
        {
            var option = this[propertyName!];
            if (!option.HasValue)
                return default;
            switch (option.Value.Value)
            {
                case T result:
                    return result;
                default:
                    return default;
            }
        }

        /// <summary>
        /// An unknown name is silently ignored. Otherwise the value is stored and PropertyChanged
        /// is raised with the property's Id, not the caller's name.
        /// </summary>
        public void SetPropertyValue([CallerMemberName] string? propertyName = null,
            object value = null)
        {
            var option = this[propertyName!];
            option.IfHasValue(prop =>
            {
                prop.Value = value;
                OnPropertyChanged(prop.Id);
            });
        }

        public void AddProperty(PropertyDescriptor property)
        {
            // The first descriptor registered under an Id wins; a later one with the same Id is
            // ignored.
            if (!_properties.ContainsKey(property.Id))
                _properties.Add(property.Id, property);
        }

       #endregion
    }
}
