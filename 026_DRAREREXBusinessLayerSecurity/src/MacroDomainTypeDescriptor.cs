/*
 * Groups every macro in the system configuration for one role into up to three rows: auto-rule
 * modes, continuous modes and all others. Each row is backed by a MacroModeTypeDescriptor over
 * per-macro MacroPropertyDescriptors. After the rows are built, the constructor derives Value from
 * the groups: the shared value if all groups agree, otherwise Custom. Whenever a child reports a
 * change, Value is recomputed before the change is passed on, so the summary keeps step with edits
 * made in any group. A null storage or a null macro dictionary yields no rows, and Value is then
 * Custom.
 */
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class MacroDomainTypeDescriptor : MacroBaseTypeDescriptor
    {
        readonly ISystemConfigurationStorage _storage;
        readonly bool _isReadOnly;

        /// <summary>
        /// Recomputed from the groups on each child change, and also set directly by
        /// MacroDomainPropertyDescriptor.SetValue.
        /// </summary>
        public MacroDomainAccess Value { get; set; }

        public MacroDomainTypeDescriptor(ISystemConfigurationStorage storage, IRole role, bool isReadOnly)
            : base(false, role)
        {
            _storage = storage;
            _isReadOnly = isReadOnly;
            // _storage and _isReadOnly must be assigned before this call because
            // GetObjectPropertiesCollection reads them; setValue comes after it because it
            // inspects the rows that this call creates.
            InitializePropertyDescriptors();
            Value = setValue();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            if (_storage == null)
            {
                // With no storage there are no rows, so setValue finds nothing to compare and
                // returns Custom.
                return new List<PropertyDescriptor>();
            }

            List<PropertyDescriptor> resultList = new List<PropertyDescriptor>();
            List<PropertyDescriptor> autorule = new List<PropertyDescriptor>();
            List<PropertyDescriptor> cycle = new List<PropertyDescriptor>();
            List<PropertyDescriptor> events = new List<PropertyDescriptor>();

            IDictionary<System.Guid, IMacro> macros = _storage.Macros;

            if (macros == null)
            {
                return new List<PropertyDescriptor>();
            }

            foreach (KeyValuePair<System.Guid, IMacro> kvp in macros)
            {
                IMacro currentMacro = kvp.Value;

                // Auto-rule is tested first, so a mode implementing both interfaces is counted as
                // auto-rule; a macro whose Mode is null fails both tests and falls into the event
                // group.
                if (currentMacro.Mode is IAutoruleMacroMode)
                {
                    autorule.Add(new MacroPropertyDescriptor(kvp.Key, currentMacro, Role, _isReadOnly));
                    continue;
                }

                if (currentMacro.Mode is IContinuousMacroMode)
                {
                    cycle.Add(new MacroPropertyDescriptor(kvp.Key, currentMacro, Role, _isReadOnly));
                    continue;
                }

                events.Add(new MacroPropertyDescriptor(kvp.Key, currentMacro, Role, _isReadOnly));
            }

            // Groups are added in a fixed order (auto-rule, cycle, event) and empty ones are
            // skipped, so the result holds between zero and three rows.
            addModePropertyDescriptor(autorule, "MacroAutoRule", "MacroAutoRuleDescription", resultList);
            addModePropertyDescriptor(cycle, "MacroCycleRule", "MacroCycleRuleDescription", resultList);
            addModePropertyDescriptor(events, "MacroEventRule", "MacroEventRuleDescription", resultList);
            return resultList;
        }

        void addModePropertyDescriptor(List<PropertyDescriptor> descriptors, string name, string description, List<PropertyDescriptor> resultDescriptors)
        {
            // An empty group gets no row, rather than a row with nothing beneath it.
            if (!descriptors.Any())
                return;

            // The group's macro rows become the children of a MacroModeTypeDescriptor for the same
            // role, which is then wrapped as one row.
            MacroModeTypeDescriptor macroModeTypeDescriptor = new MacroModeTypeDescriptor(Role, descriptors);

            resultDescriptors.Add(new MacroModePropertyDescriptor(name, description, macroModeTypeDescriptor, _isReadOnly));
        }

        MacroDomainAccess setValue()
        {
            bool first = true;
            // Both values start as Custom, so an empty row set returns Custom.
            MacroDomainAccess beforeValue = MacroDomainAccess.Custom;
            MacroDomainAccess value = MacroDomainAccess.Custom;
            // For example, three groups reading X, X and X give X, while X, X and Y return Custom
            // when the third group is reached.
            foreach (PropertyDescriptorWrapper macroModePropertyWrapper in GetProperties())
            {
                // Any row that is not a mode group makes the summary Custom.
                if (!(macroModePropertyWrapper.WrappedProperty is MacroModePropertyDescriptor))
                {
                    return MacroDomainAccess.Custom;
                }
                // The group's Descriptor must be a MacroModeTypeDescriptor; otherwise the as-cast
                // gives null and reading Value throws.
                value = ((macroModePropertyWrapper.WrappedProperty as MacroModePropertyDescriptor).Descriptor as MacroModeTypeDescriptor).Value;
                if (first)
                {
                    beforeValue = value;
                    first = false;
                }
                else
                {
                    if (value != beforeValue)
                    {
                        return MacroDomainAccess.Custom;
                    }
                    beforeValue = value;
                }
            }
            return value;
        }
        protected override void OnObjectPropertyChanged(PropertyDescriptorWrapper propertyDescriptor)
        {
            // While IsPropertyCollectionInitializing is true, row-level change notices are dropped
            // instead of being passed to the base.
            if (IsPropertyCollectionInitializing)
            {
                return;
            }
            base.OnObjectPropertyChanged(propertyDescriptor);
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            // The finally block makes sure listeners are still told of the change even if
            // recomputing Value throws.
            try
            {
                Value = setValue();
            }
            finally
            {
                base.OnObjectPropertyChanged(args);
            }
        }
    }
}
