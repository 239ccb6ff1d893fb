/*
 * Holds a vehicle direction as a plain integer for a serializable criterion parameter, saved under
 * one Serialize key. The setter raises a change notification only when the number differs, and the
 * deserialization constructor adds nothing to the base constructor.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VehicleDirectionParameter : SerializableParameter
    {
        [Serialize("VehicleDirection")]
        private int _direction;

        public int Direction
        {
            get => _direction;
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    OnPropertyChanged();
                }
            }
        }

        public VehicleDirectionParameter()
        {
        }

        public VehicleDirectionParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
