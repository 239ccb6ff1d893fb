/*
 * Holds a vehicle class as a plain integer for a serializable criterion parameter, saved under one
 * Serialize key. The setter notifies only when the number changes, and the deserialization
 * constructor does nothing beyond the base constructor.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VehicleClassParameter : SerializableParameter
    {
        [Serialize("VehicleClass")]
        private int _class;

        public int VehicleClass
        {
            get => _class;
            set
            {
                if (_class != value)
                {
                    _class = value;
                    OnPropertyChanged();
                }
            }
        }

        public VehicleClassParameter()
        {
        }

        public VehicleClassParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
