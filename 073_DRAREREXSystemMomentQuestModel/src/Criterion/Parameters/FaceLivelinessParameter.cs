/*
 * Holds one face liveliness value as a serializable criterion parameter, saved under a Serialize
 * key. The setter returns early on an unchanged value, so a notification fires only on a real
 * change. The deserialization constructor adds nothing to the base constructor.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using BusinessLayer.Contracts.DetectorEventDetails;
    using Framework.Utility;

    [Serializable]
    public class FaceLivelinessParameter : SerializableParameter
    {
        [Serialize("Liveliness")]
        private FaceLivelinessType _liveliness;

        public FaceLivelinessType Liveliness
        {
            get => _liveliness;
            set
            {
                if (_liveliness == value)
                    return;

                _liveliness = value;
                OnPropertyChanged();
            }
        }

        public FaceLivelinessParameter()
        {
        }

        public FaceLivelinessParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
