/*
 * A default-value attribute whose value is read live from a settings object rather than fixed at
 * construction. Each read of Value looks the named property up in the settings descriptor and
 * returns its current value, falling back to the base value when the name is absent.
 */
using System;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class AdoptVariableDefaultValueAttribute : DefaultValueAttribute
    {
        #region Constructors

        public AdoptVariableDefaultValueAttribute(ISettings settings, string propertyName)
            : base(0)
        {
            _settings = Guard.ArgumentNotNull(settings, "Settings");
            _propertyName = Guard.ArgumentNotNull(propertyName, "PropertyName");
            // Checked here because Value dereferences the descriptor and its properties without
            // further checks.
            Guard.Verify(_settings.SettingsDescriptor != null, "Settings.SettingsDescriptor is null");
            Guard.Verify(_settings.SettingsDescriptor.Properties != null, "Settings.SettingsDescriptor.Properties is null");
        }

        #endregion

        #region DefaultValueAttribute Members
        public override bool Equals(object obj)
        {
            if (this == obj) return true;
            AdoptVariableDefaultValueAttribute tmp = obj as AdoptVariableDefaultValueAttribute;
            if(tmp == null) return false;
            
            // Two instances are equal whenever their property names match, even if bound to
            // different settings.
            return tmp.PropertyName == PropertyName;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(base.GetHashCode(), _propertyName);
        }
        #endregion

        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
        }

        public override object Value
        {
            get
            {
                ISettingsProperty prop;
                return _settings.SettingsDescriptor.Properties.TryGetValue(_propertyName, out prop)
                    ? _settings.PropertiesValue[prop].Value
                    : base.Value;
            }
        }

        private readonly ISettings _settings;
        private readonly String _propertyName;
    }
}
