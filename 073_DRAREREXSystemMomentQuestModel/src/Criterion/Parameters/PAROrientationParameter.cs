/*
 * Holds an array of integer orientation codes for a search criterion, tagged for serialization
 * under "PAROrientations". The array starts null, and the setter calls OnPropertyChanged when a
 * different array is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Person orientation parameter
    /// </summary>
    [Serializable]
    public class PAROrientationParameter : SerializableParameter
    {
        public PAROrientationParameter()
        {
        }

        public PAROrientationParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("PAROrientations")]
        private int[] _orientations;

        /// <summary>
        /// Person orientations
        /// </summary>
        public int[] Orientations
        {
            get { return _orientations; }
            set 
            {
                // Arrays compare by reference, so a new array with equal contents counts as a
                // change, while editing elements in place raises no call at all.
                if (_orientations != value)
                {
                    _orientations = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
