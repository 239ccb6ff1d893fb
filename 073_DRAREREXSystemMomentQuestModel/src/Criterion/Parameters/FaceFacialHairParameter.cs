using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Face search filter by the facial hair kinds chosen, held as their enum values; null or empty means
    /// no filter.
    /// </summary>
    [Serializable]
    public class FaceFacialHairParameter : SerializableParameter
    {
        public FaceFacialHairParameter()
        {
        }

        public FaceFacialHairParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("FaceFacialHair")]
        private int[] _facialHair;

        public int[] FacialHair
        {
            get { return _facialHair; }
            set
            {
                if (_facialHair != value)
                {
                    _facialHair = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
