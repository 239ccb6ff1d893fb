/*
 * Holds an array of integer clothing codes for a search criterion, tagged for serialization under
 * "PARClothes". The array starts null, and the setter calls OnPropertyChanged when a different
 * array is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Person clothes parameter
    /// </summary>
    [Serializable]
    public class PARClothesParameter : SerializableParameter
    {
        public PARClothesParameter()
        {
        }

        public PARClothesParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("PARClothes")]
        private int[] _clothes;

        /// <summary>
        /// Clothes of persons
        /// </summary>
        public int[] Clothes
        {
            get { return _clothes; }
            set 
            {
                // Arrays compare by reference, so an equal-content new array counts as a change,
                // while in-place element edits raise nothing.
                if (_clothes != value)
                {
                    _clothes = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
