/*
 * Holds a vehicle purpose as a plain integer for a serializable criterion parameter, saved under
 * one Serialize key. The setter returns early on an equal value, so only real changes notify
 * listeners.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VehiclePurposeParameter : SerializableParameter
    {
        [Serialize("VehiclePurpose")]
        private int _purpose;

        public int VehiclePurpose
        {
            get => _purpose;
            set
            {
                if (_purpose == value)
                    return;

                _purpose = value;
                OnPropertyChanged();
            }
        }

        public VehiclePurposeParameter()
        {
        }

        public VehiclePurposeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
