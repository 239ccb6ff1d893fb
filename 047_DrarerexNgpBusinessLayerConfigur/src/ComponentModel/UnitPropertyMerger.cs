/*
 * Merges every declaration of one property name, found across the branches of a unit type, into a
 * single description. One declaration acts as the default: the first one seen, replaced by any
 * later one that lies on the default path. Most IUnitProperty members read from that default. Each
 * later declaration is compared with the current default to flag the aspects that must become
 * control properties rewritten by triggers. Reboot and ancillary flags are OR-ed across all
 * declarations.
 */
using System;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class UnitPropertyMerger : IUnitProperty
    {
        /// <summary>
        /// Each of these is set once any declaration differs from the default in that aspect, and
        /// is never cleared.
        /// </summary>
        private bool _needVariableDefaultValue;
        private bool _needVariableReadOnly;
        private bool _needVariableVisible;
        private bool _needVariableValueEnum;
        private bool _needVariableValueRange;
        private bool _isRequiredReboot;
        /// <summary>
        /// True when any declaration of the name lies on the default path.
        /// </summary>
        private bool _isDefaultEnabled;

        private IUnitProperty _defaultProperty;
        private bool _isAncillary;

        public UnitPropertyMerger(UnitProperty defaultProperty, bool defaultBranch)
        {
            _defaultProperty = GuardBl.ArgumentNotNull(defaultProperty, "defaultProperty");
            _isDefaultEnabled = defaultBranch;

            _isRequiredReboot |= _defaultProperty.IsRequiredReboot;

            _isAncillary = defaultProperty.IsAncillary;

            // "fps" and any name containing a slash always get a visibility control.
            _needVariableVisible = (defaultProperty.Name == "fps" || defaultProperty.Name.Contains("/"));
        }

        public void Add(UnitProperty property, bool defaultBranch)
        {
            checkAppendedProperty(property);

            // Differences are found by reference, so equal but separate objects still count as
            // different; each comparison uses the default declaration as it stands before the
            // replacement below.
            _needVariableDefaultValue |= DefaultValue != (object)property.DefaultValue;
            _needVariableReadOnly |= IsReadOnly != property.IsReadOnly;
            _needVariableValueEnum |= ValueEnum != property.ValueEnum;
            _needVariableValueRange |= Range != property.Range;

            // A later default-path declaration replaces the default, so a default-path declaration
            // wins over earlier non-default ones.
            if (defaultBranch)
            {
                _defaultProperty = GuardBl.ArgumentNotNull(property, "property");
                _isDefaultEnabled = true;
            }

            _isRequiredReboot |= property.IsRequiredReboot;

            _isAncillary |= property.IsAncillary;

            _needVariableVisible |= property.Name.Contains("/");
        }

        /// <summary>
        /// OR-ed across declarations; it can also be set directly.
        /// </summary>
        public bool IsAncillary
        {
            get
            {
                return _isAncillary;
            }

            set
            {
                _isAncillary = value;
            }
        }

        public bool IsGeneric
        {
            get
            {
                return _defaultProperty.IsGeneric;
            }
        }

        public bool NeedVariableValueEnum
        {
            get
            {
                return _needVariableValueEnum;
            }
        }

        /// <summary>
        /// The fixed variants are true only when the aspect is not variable and the default
        /// declaration has it. For example, NeedValueRange needs no range difference plus HasRange.
        /// </summary>
        public bool NeedValueEnum
        {
            get
            {
                return !NeedVariableValueEnum && HasValueEnum;
            }
        }

        public bool NeedVariableDefaultValue
        {
            get
            {
                return _needVariableDefaultValue;
            }
        }

        public bool NeedDefaultValue
        {
            get
            {
                return !NeedVariableDefaultValue && HasDefaultValue;
            }
        }

        public bool NeedVariableReadOnly
        {
            get
            {
                return _needVariableReadOnly;
            }
        }

        public bool NeedVariableVisible
        {
            get
            {
                return _needVariableVisible;
            }
        }

        public bool NeedReadOnly
        {
            get
            {
                return !NeedVariableReadOnly && IsReadOnly;
            }
        }

        public bool NeedVariableValueRange
        {
            get
            {
                return _needVariableValueRange;
            }
        }

        public bool NeedValueRange
        {
            get
            {
                return !NeedVariableValueRange && HasRange;
            }
        }

        public bool IsDefaultEnabled
        {
            get
            {
                return _isDefaultEnabled;
            }
        }

        #region IUnitProperty members
        
        public string Name { get { return _defaultProperty.Name; } }

        public Type PropertyType { get { return _defaultProperty.PropertyType; } }

        public object DefaultValue { get { return _defaultProperty.DefaultValue; } }

        public bool HasDefaultValue { get { return _defaultProperty.HasDefaultValue; } }

        public bool IsReadOnly { get { return _defaultProperty.IsReadOnly; } }

        /// <summary>
        /// Unlike most members, this is the OR over all declarations rather than the default's own
        /// value.
        /// </summary>
        public bool IsRequiredReboot { get { return _isRequiredReboot; } }

        public string LocalizationKey { get { return _defaultProperty.LocalizationKey; } }

        public Range Range { get { return _defaultProperty.Range; } }

        public bool HasRange { get { return _defaultProperty.HasRange; } }

        public PropertyValue[] Values { get { return _defaultProperty.Values; } }

        public object[] LocalizedValues
        {
            get
            {
                // String and int properties use the raw PropertyValue array when the default
                // declaration has one. Otherwise the enum's values are returned, or null when
                // there is no enum.
                if (PropertyType == typeof(String) || PropertyType == typeof(Int32))
                {
                    if (Values != null)
                    {
                        return Values;
                    }
                }

                return ValueEnum == null ? null : ValueEnum.Values;
            }
        }

        public ValueEnum ValueEnum { get { return _defaultProperty.ValueEnum; } }

        public bool HasValueEnum { get { return _defaultProperty.HasValueEnum; } }

        public bool IsDirectoryPath { get { return _defaultProperty.IsDirectoryPath; } }

        public bool IsFilePath { get { return _defaultProperty.IsFilePath; } }

        public bool IsEvent { get { return _defaultProperty.IsEvent; } }

        public string EventId { get { return _defaultProperty.EventId; } }

        public string EventType { get { return _defaultProperty.EventType; } }

        #endregion

        private void checkAppendedProperty(UnitProperty property)
        {
            // A merge requires the name and type to match the default; a mismatch is reported
            // through GuardBl.LogAndFail.
            if (Name != property.Name)
            {
                GuardBl.LogAndFail(String.Format("[UnitPropertyMerger]: All UnitPropertys should have equal name. Default property name = '{0}', appendedProperty name = '{1}'", Name, property.Name));
            }

            if (PropertyType != property.PropertyType)
            {
                GuardBl.LogAndFail(String.Format("[UnitPropertyMerger]: All UnitPropertys should have equal PropertyType. Default property name = '{0}', appendedProperty name = '{1}'", Name, property.Name));
            }
        }
    }
}
