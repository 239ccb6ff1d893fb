/*
 * Specializes the notifier tree entry so that its property grid uses an SmsNotifierTypeDescriptor
 * over the notifier's settings. Construction passes straight to NotifierConfigurableObject.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class SmsNotifierConfigurableObject : NotifierConfigurableObject
    {
        public SmsNotifierConfigurableObject(INotifier notifier, DisplayableObjectType type)
            :
                base(notifier, type)
        {

        }

        /// <summary>
        /// Overrides the parameterless descriptor factory, so NotifierSettings alone feeds the
        /// descriptor.
        /// </summary>
        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return new SmsNotifierTypeDescriptor(this.NotifierSettings);
        }


    }
}
