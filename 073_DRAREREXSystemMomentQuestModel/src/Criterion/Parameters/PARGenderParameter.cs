/*
 * Holds an array of integer gender codes for a search criterion, tagged for serialization under
 * "PARGenders". The array starts null, and the setter calls OnPropertyChanged when a different
 * array is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Person gender parameter
    /// </summary>
    [Serializable]
    public class PARGenderParameter : SerializableParameter
    {
        public PARGenderParameter()
        {
        }

        public PARGenderParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("PARGenders")]
        private int[] _genders;

        /// <summary>
        /// Person gender
        /// </summary>
        public int[] Genders
        {
            get { return _genders; }
            set 
            {
                // Arrays compare by reference, so an equal-content new array counts as a change,
                // while in-place element edits raise nothing.
                if (_genders != value)
                {
                    _genders = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
