using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Face search filter by the kinds of glasses chosen, held as their enum values; null or empty means
    /// no filter.
    /// </summary>
    [Serializable]
    public class FaceGlassesParameter : SerializableParameter
    {
        public FaceGlassesParameter()
        {
        }

        public FaceGlassesParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("FaceGlasses")]
        private int[] _glasses;

        public int[] Glasses
        {
            get { return _glasses; }
            set
            {
                if (_glasses != value)
                {
                    _glasses = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
