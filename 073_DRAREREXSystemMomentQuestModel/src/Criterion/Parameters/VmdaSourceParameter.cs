/*
 * Holds a VmdaSource name string for a serializable criterion parameter, saved under one Serialize
 * key and starting empty. The setter notifies only when the name changes by value.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VmdaSourceParameter : SerializableParameter
    {
        [Serialize("VmdaSourceName")]
        private string _vmdaSourceName = string.Empty;

        public string VmdaSourceName
        {
            get => _vmdaSourceName;
            set
            {
                if (_vmdaSourceName != value)
                {
                    _vmdaSourceName = value;
                    OnPropertyChanged();
                }
            }
        }

        public VmdaSourceParameter()
        {
        }

        public VmdaSourceParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Returns only the name. Unlike the Direction and Polygon parameters, it leaves out the
        /// Enabled state, and a fresh instance yields an empty string.
        /// </summary>
        public override string ToString()
        {
            return VmdaSourceName;
        }
    }
}
