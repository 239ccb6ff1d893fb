/*
 * Notifier configurable object that passes the notifier and type unchanged to
 * NotifierConfigurableObject and shows its settings through an EmailNotifierTypeDescriptor.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class EmailNotifierConfigurableObject : NotifierConfigurableObject
    {
        #region Constructor

        public EmailNotifierConfigurableObject(INotifier notifier, DisplayableObjectType type)
            : base(notifier, type)
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The descriptor wraps the NotifierSettings kept by the base class.
        /// </summary>
        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return new EmailNotifierTypeDescriptor(NotifierSettings);
        }
        #endregion
    }
}
