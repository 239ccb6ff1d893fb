using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Describes Domain unit type.
    /// </summary>
    public class DomainUnitTypeDescriptor : UnitTypeDescriptor, IDomainUnitTypeDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainUnitTypeDescriptor"/> class.
        /// </summary>
        /// <param name="configUnit">The configuration unit.</param>
        /// <param name="domain">The domain.</param>
        /// <param name="displayMode">Unit display mode.</param>
        /// <param name="parent">The parent descriptor.</param>
        public DomainUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent = null)
            : base(configUnit, domain, displayMode, parent)
        {
        }

        #region IUnitTypeDescriptor overrides

        /// <summary>
        /// Gets or sets the display id.
        /// </summary>
        /// <value>
        /// The display id.
        /// </value>
        public override DisplayId DisplayId
        {
            // The display id always comes from the configuration, and the setter ignores any
            // value.
            get { return ConfigDisplayId; }
            // This can not be set from NGP
            set { }
        }

        public override string DisplayIdWithName => DisplayName;

        protected override string GetDisplayNameOrDefault(Norvivio.Bl.Config.PropertyDescriptor property)
        {
            var name = base.GetDisplayNameOrDefault(property);

            // The configured name "Default" is shown with a localized caption instead.
            if (name == "Default")
            {
                return StringResources.NGPObject_Domain_DefaultDisplayName;
            }

            return name;
        }

        /// <summary>
        /// Overridden in order to avoid substitution of the display name (we want "Domain" as a caption).
        /// </summary>
        /// <param name="configUnit">The configuration unit.</param>
        /// <param name="displayMode">The display mode.</param>
        public override void Update(IConfigUnit configUnit, EUnitDisplayMode displayMode = EUnitDisplayMode.None)
        {
            // Do not update display name if it is not changed. We can not use substitution for all domains.
            if (configUnit.GetPropertyValue<string>(PropertyName.DisplayName) != ConfigDisplayName)
            {
                // The base update runs only when the configured display name has changed, so the
                // existing caption is otherwise kept.
                base.Update(configUnit, displayMode);
            }
        }

        #endregion

        #region IDynamicProperties

        /// <summary>
        /// Explicit interface members forward to the base implementation so the descriptor can be
        /// used through IDynamicProperties.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event global::System.EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add { AcquiringDynamicPropertiesStarted += value; }
            remove { AcquiringDynamicPropertiesStarted -= value; }
        }

        event global::System.EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add { AcquiringDynamicPropertiesEnded += value; }
            remove { AcquiringDynamicPropertiesEnded -= value; }
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            EndAcquiringDynamicProperties();
        }

        #endregion
    }
}
