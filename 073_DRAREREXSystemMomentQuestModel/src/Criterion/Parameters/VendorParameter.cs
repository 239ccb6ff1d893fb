/*
 * Holds a vendor name string for a serializable criterion parameter, saved under one Serialize key
 * and starting empty. The setter compares by value and notifies only when the text changes.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VendorParameter : SerializableParameter
    {
        [Serialize("Vendor")]
        private string _vendor = string.Empty;

        public string Vendor
        {
            get => _vendor;
            set
            {
                if (_vendor != value)
                {
                    _vendor = value;
                    OnPropertyChanged();
                }
            }
        }

        public VendorParameter()
        {
        }

        public VendorParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
