/*
 * Parameter holding the name of a VMDA source, empty by default and serialized as VmdaSourceName;
 * the setter notifies only on a real change, and the name is also the object's text form.
 */
using System;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class VmdaSourceParameter : SerializableParameter
    {
        [Serialize("VmdaSourceName")] private string _vmdaSourceName = string.Empty;

        public VmdaSourceParameter()
        {
        }

        public VmdaSourceParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string VmdaSourceName
        {
            get { return _vmdaSourceName; }
            set
            {
                // String inequality compares by value, so assigning the same name raises no
                // notification.
                if (_vmdaSourceName != value)
                {
                    _vmdaSourceName = value;
                    OnPropertyChanged();
                }
            }
        }

        public override string ToString()
        {
            // Returns the source name, so a default instance shows as an empty string.
            return VmdaSourceName;
        }
    }
}
