using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Face search filter by the hair colours chosen, held as their enum values; null or empty means
    /// no filter.
    /// </summary>
    [Serializable]
    public class FaceHairColorParameter : SerializableParameter
    {
        public FaceHairColorParameter()
        {
        }

        public FaceHairColorParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("FaceHairColor")]
        private int[] _hairColor;

        public int[] HairColor
        {
            get { return _hairColor; }
            set
            {
                if (_hairColor != value)
                {
                    _hairColor = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
