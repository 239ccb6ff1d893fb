/*
 * Holds an array of integer age codes for a search criterion, tagged for serialization under
 * "PARAges". The array starts null, and the setter calls OnPropertyChanged when a different array
 * is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Person age parameter
    /// </summary>
    [Serializable]
    public class PARAgeParameter : SerializableParameter
    {
        public PARAgeParameter()
        {
        }

        public PARAgeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("PARAges")]
        private int[] _ages;

        /// <summary>
        /// Person age
        /// </summary>
        public int[] Ages
        {
            get { return _ages; }
            set 
            {
                // Arrays compare by reference, so an equal-content new array counts as a change,
                // while in-place element edits raise nothing.
                if (_ages != value)
                {
                    _ages = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
