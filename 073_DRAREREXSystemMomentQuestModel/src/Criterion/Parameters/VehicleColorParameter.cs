/*
 * Holds a list of vehicle color strings for a serializable criterion parameter, saved under one
 * Serialize key and starting as an empty array.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class VehicleColorParameter : SerializableParameter
    {
        [Serialize("VehicleColors")]
        private string[] _colors = Array.Empty<string>();

        public string[] Colors
        {
            get => _colors;
            set
            {
                // Compares contents, so a new array with the same colors in the same order raises
                // no notification. A null value makes SequenceEqual throw.
                if (!_colors.SequenceEqual(value))
                {
                    _colors = value;
                    OnPropertyChanged();
                }
            }
        }

        public VehicleColorParameter()
        {
        }

        public VehicleColorParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
