/*
 * Holds an array of integer face-hair codes for a search criterion, tagged for serialization under
 * "FaceHairType". The field starts null, and the setter calls OnPropertyChanged when a different
 * array is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Fase hair type parameter
    /// </summary>
    [Serializable]
    public class FaceHairTypeParameter : SerializableParameter
    {
        public FaceHairTypeParameter()
        {
        }

        public FaceHairTypeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("FaceHairType")]
        private int[] _hairType;

        /// <summary>
        /// Typpes of face hair.
        /// </summary>
        public int[] HairType
        {
            get { return _hairType; }
            set 
            {
                // Arrays compare by reference, so a new array with equal contents still counts as
                // a change, while editing elements in place raises nothing.
                if (_hairType != value)
                {
                    _hairType = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
