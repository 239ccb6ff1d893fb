/*
 * Property-grid descriptor for email notifier settings that builds its property descriptors once
 * base construction completes. Its property-change override only forwards to the base handler and
 * adds no checks of its own.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Drarerex.Ngp.BusinessLayer.Configuration;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public sealed class EmailNotifierTypeDescriptor : SettingsTypeDescriptor
    {
        public EmailNotifierTypeDescriptor(ISettings settings)
            : base(settings)
        {
            InitializePropertyDescriptors();
        }

        #region Property Changed
        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);
        }

        #endregion
    }
}
