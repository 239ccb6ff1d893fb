/*
 * Holds one country abbreviation string for a search criterion, starting empty. It has a default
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
    /// Parameter contains country abbreviation.
    /// </summary>
    [Serializable]
    public class CountryParameter : SerializableParameter
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CountryParameter()
        {
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public CountryParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Serializable fields

        /// <summary>
        /// The initializer runs before either constructor's base call, so String.Empty is the
        /// starting value on both paths.
        /// </summary>
        [Serialize("Country")]
        private string _country = String.Empty;

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// Country abbreviation. 
        /// </summary>
        public string Country
        {
            get { return _country; }
            set
            {
                // Strings compare by value, so assigning the same text skips the OnPropertyChanged
                // call.
                if (_country != value)
                {
                    _country = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties
    }
}
