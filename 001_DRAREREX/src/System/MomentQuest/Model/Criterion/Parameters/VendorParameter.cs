/*
 * Parameter holding one vendor string, empty by default and serialized as Vendor; the setter
 * notifies listeners only when the text changes.
 */
using System;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class VendorParameter : SerializableParameter
    {
        [Serialize("Vendor")] private string _vendor = string.Empty;

        public VendorParameter()
        {
        }

        public VendorParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string Vendor
        {
            get { return _vendor; }
            set
            {
                // String inequality compares by value, so assigning the same text raises no
                // notification.
                if (_vendor != value)
                {
                    _vendor = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
