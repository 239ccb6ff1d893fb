/*
 * Holds a vehicle headlights value as a plain integer for a serializable criterion parameter,
 * saved under one Serialize key. The setter raises a change notification only when the number
 * really differs, and the deserialization constructor adds nothing beyond the base constructor.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VehicleHeadlightsParameter : SerializableParameter
    {
        [Serialize("VehicleHeadlights")]
        private int _headlights;

        public int VehicleHeadlights
        {
            get => _headlights;
            set
            {
                if (_headlights != value)
                {
                    _headlights = value;
                    OnPropertyChanged();
                }
            }
        }

        public VehicleHeadlightsParameter()
        {
        }

        public VehicleHeadlightsParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
