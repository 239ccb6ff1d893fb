/*
 * Property-grid descriptor for SMS notifier settings that checks two fields whenever they change.
 * PortName must not be empty, and To must not be empty and must parse as a 64-bit integer. Either
 * failure sets the same value-cannot-be-empty message, and success clears it. EditingStatus is
 * recomputed afterwards.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Drarerex.Ngp.BusinessLayer.Configuration;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public sealed class SmsNotifierTypeDescriptor : SettingsTypeDescriptor
    {
        public SmsNotifierTypeDescriptor(ISettings settings)
            : base(settings)
        {
            InitializePropertyDescriptors();
        }

        #region Property Changed
        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);

            if (args.PropertyName == "PortName" || args.PropertyName == "To")
            {
                long val;
                var value = args.Value as string;
                // Example: a To value of "12345" passes, "12a" fails, and "+100" passes because
                // Int64.TryParse accepts a leading sign. A PortName value is checked only for
                // emptiness.
                if (String.IsNullOrEmpty(value) || (args.PropertyName == "To" && !Int64.TryParse(value, out val)))
                {
                    string error = String.Format(StringResources.Global_ValueCantBeEmpty, value);
                    args.PropertyDescriptor.SetError(error, value);
                }
                else
                {
                    args.PropertyDescriptor.ResetError();
                }
                EditingStatus = HasChanges();
            }
        }

        #endregion
    }
}
