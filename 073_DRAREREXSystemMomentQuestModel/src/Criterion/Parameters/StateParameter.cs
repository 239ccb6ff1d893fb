/*
 * Holds one state abbreviation string for a search criterion, starting empty. It has a default
 * constructor for new instances and a SerializationInfo constructor that leaves restoring to the
 * base class.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Parameter contains state abbreviation.
    /// </summary>
    [Serializable]
    public class StateParameter : SerializableParameter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public StateParameter()
        {
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public StateParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Serializable fields

        /// <summary>
        /// The initializer runs before either constructor's base call, so String.Empty is the
        /// starting value on both paths.
        /// </summary>
        [Serialize("State")]
        private string _state = String.Empty;

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// State abbreviation. 
        /// </summary>
        public string State
        {
            get { return _state; }
            set
            {
                // Strings compare by value, so assigning the same text skips the OnPropertyChanged
                // call.
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties
    }
}
