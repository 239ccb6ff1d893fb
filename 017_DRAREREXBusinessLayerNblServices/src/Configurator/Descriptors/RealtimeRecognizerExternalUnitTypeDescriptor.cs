/*
 * Describes an external realtime recognizer unit whose shown name comes from the list-name
 * property, with the display-name property as a fallback. The DisplayName getter,
 * GetDisplayNameOrDefault and CreatePropertyDescriptor all resolve the name in that order, so the
 * grid and the descriptor agree. The setter writes both properties. Password properties are masked
 * in the grid. The explicit IDynamicProperties members forward to the base class's acquisition of
 * dynamic properties.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    internal class RealtimeRecognizerExternalUnitTypeDescriptor 
        : UnitTypeDescriptor, Contracts.Configuration.IRealtimeRecognizerExternalUnitTypeDescriptor
    {
        public RealtimeRecognizerExternalUnitTypeDescriptor(
            Contracts.Configuration.IConfigUnit configUnit,
            string domain,
            EUnitDisplayMode displayMode,
            Contracts.Configuration.IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
        }

        protected override string[] LoadPropertyNames
        {
            get
            {
                return
                    new string[]
                    {
                        PropertyName.ListName
                    };
            }
        }

        public override string DisplayName
        {
            get
            {
                // Until the property collection is initialized, HasProperty is not consulted and
                // the default name is used. After that, ListName wins over DisplayName.
                return IsPropertyCollectionInitialized
                    ? HasProperty(PropertyName.ListName)
                        ? GetPropertyValue<string>(PropertyName.ListName)
                        : HasProperty(PropertyName.DisplayName)
                            ? GetPropertyValue<string>(PropertyName.DisplayName)
                            : GetDisplayNameOrDefault()
                    : GetDisplayNameOrDefault();
            }
            set
            {
                // Both properties get the same value, so the getter returns it whichever of the
                // two the unit has.
                SetPropertyValue(PropertyName.ListName, value);
                SetPropertyValue(PropertyName.DisplayName, value);
            }
        }

        protected override string GetDisplayNameOrDefault()
        {
            // A preset default name takes precedence over any configured property.
            if (DefaultDisplayName != null)
            {
                return DefaultDisplayName;
            }

            // A DisplayName entry is used only when no ListName entry exists. If neither exists,
            // null goes to the overload.
            var property =
                ConfigProperties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.ListName) ??
                ConfigProperties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.DisplayName);

            return GetDisplayNameOrDefault(property);
        }

        protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property,
            global::System.Collections.Generic.List<Attribute> attributes)
        {
            base.CreateAttributes(property, attributes);

            // PasswordPropertyTextAttribute.Yes makes the grid show masked characters instead of
            // the text.
            if ((PropertyName)property.Id == PropertyName.Password)
            {
                attributes.Add(PasswordPropertyTextAttribute.Yes);
            }
        }


        public override global::System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(
            Norvivio.Bl.Config.PropertyDescriptor property,
            global::System.Collections.Generic.List<Attribute> attributes = null)
        {
            if ((PropertyName)property.Id == PropertyName.ListName ||
                (PropertyName)property.Id == PropertyName.DisplayName)
            {
                // The value is replaced before the base class builds the descriptor, so the grid
                // shows the resolved name rather than the raw stored one.
                property.Value = GetDisplayNameOrDefault(property);
            }
            return base.CreatePropertyDescriptor(property, attributes);
        }

        #region IDynamicProperties
        /// <summary>
        /// The explicit implementation exposes the base acquisition state through the interface,
        /// without adding public members to the class.
        /// </summary>
        bool Contracts.Configuration.IDynamicProperties.IsAcquiringDynamicProperties => base.IsAcquiringDynamicProperties;
       

        event EventHandler Contracts.Configuration.IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add { base.AcquiringDynamicPropertiesStarted += value; }

            remove { base.AcquiringDynamicPropertiesStarted -= value; }
        }

        event EventHandler Contracts.Configuration.IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add { base.AcquiringDynamicPropertiesEnded += value; }

            remove { base.AcquiringDynamicPropertiesEnded -= value; }
        }

        /// <summary>
        /// Callers outside the class bracket the acquisition of dynamic properties through these
        /// two forwarding methods.
        /// </summary>
        void Contracts.Configuration.IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            base.BeginAcquiringDynamicProperties();
        }

        void Contracts.Configuration.IDynamicProperties.EndAcquiringDynamicProperties()
        {
            base.EndAcquiringDynamicProperties();
        }
        #endregion //IDynamicProperties
    }
}
