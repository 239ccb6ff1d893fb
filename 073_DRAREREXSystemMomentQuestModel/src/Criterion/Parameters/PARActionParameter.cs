/*
 * Holds an array of integer person-action codes for a search criterion, tagged for serialization
 * under "PARActions". The array starts null, and the setter calls OnPropertyChanged when a
 * different array is assigned.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Persons action parameter
    /// </summary>
    [Serializable]
    public class PARActionParameter : SerializableParameter
    {
        public PARActionParameter()
        {
        }

        public PARActionParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("PARActions")]
        private int[] _actions;

        /// <summary>
        /// Person actions.
        /// </summary>
        public int[] Actions
        {
            get { return _actions; }
            set 
            {
                // Arrays compare by reference, so an equal-content new array counts as a change,
                // while in-place element edits raise nothing.
                if (_actions != value)
                {
                    _actions = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
