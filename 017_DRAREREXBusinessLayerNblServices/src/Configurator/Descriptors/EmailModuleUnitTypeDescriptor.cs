/*
 * Describes an email notifier module unit. It turns the single recipients property into a list of
 * addresses and marks the password property so the property grid masks it. The IDynamicProperties
 * members only forward to the base class, as in the other descriptors.
 */
using Norvivio.Bl.Config;

using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;


namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    internal class EmailModuleUnitTypeDescriptor : UnitTypeDescriptor, INotifierModuleUnitTypeDescriptor, IDynamicProperties
    {
        public EmailModuleUnitTypeDescriptor(IConfigUnit configUnit, string domain, 
                                                         EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) :
            base(configUnit, domain, displayMode, parent) { }

        public string[] Recipients
        {
            get
            {
                // Splits on both commas and semicolons and trims each part. For example, "a, b;c"
                // gives "a", "b", "c". Empty parts are kept, so "a;" gives "a" and "".
                return GetPropertyValue<string>((string)PropertyName.Recipients).Split(new[] { ',', ';' }).Select(recipient => recipient.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Runs for each property: the base attributes are added first, and the password attribute
        /// is appended only for the Password property.
        /// </summary>
        protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
        {
            base.CreateAttributes(property, attributes);

            if ((PropertyName)property.Id == PropertyName.Password)
            {
                // PasswordPropertyTextAttribute.Yes makes a PropertyGrid show the value as masked
                // characters.
                attributes.Add(PasswordPropertyTextAttribute.Yes);
            }
        }

        #region IDynamicProperties Members

        /// <summary>
        /// Each IDynamicProperties member here calls the inherited member with the same name.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties
        {
            get
            {
                return base.IsAcquiringDynamicProperties;
            }
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add
            {
                base.AcquiringDynamicPropertiesStarted += value;
            }
            remove
            {
                base.AcquiringDynamicPropertiesStarted -= value;
            }
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add
            {
                base.AcquiringDynamicPropertiesEnded += value;
            }
            remove
            {
                base.AcquiringDynamicPropertiesEnded -= value;
            }
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            base.BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            base.EndAcquiringDynamicProperties();
        }
        #endregion
    }
}
