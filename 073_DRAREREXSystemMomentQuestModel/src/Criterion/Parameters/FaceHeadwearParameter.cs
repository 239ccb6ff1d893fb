/*
 * Holds an array of integer headwear codes for a search criterion, tagged for serialization under
 * "FaceHeadwear". The field starts null, and the setter calls OnPropertyChanged when a different
 * array is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Fase headwear parameter
    /// </summary>
    [Serializable]
    public class FaceHeadwearParameter : SerializableParameter
    {
        public FaceHeadwearParameter()
        {
        }

        public FaceHeadwearParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("FaceHeadwear")]
        private int[] _headwear;

        /// <summary>
        /// Types of face headwear.
        /// </summary>
        public int[] Headwear
        {
            get { return _headwear; }
            set 
            {
                // Arrays compare by reference, so a new array with equal contents still counts as
                // a change, while editing elements in place raises nothing.
                if (_headwear != value)
                {
                    _headwear = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
