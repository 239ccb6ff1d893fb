/*
 * Holds two independent flags for a male/female search condition, tagged for serialization under
 * "Male" and "Female". The setters call OnPropertyChanged with a lambda naming the property only
 * when the value actually changes, and ToString reports both flags with the inherited Enabled
 * flag.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of gender condition for search criterion.
    /// </summary>
    [Serializable]
    public class GenderParameter : SerializableParameter
    {
        /// <summary>
        /// Only new instances start with male selected and female cleared. The deserialization
        /// constructor sets neither, so a flag its base call leaves unassigned stays false, and
        /// both flags may be true at once.
        /// </summary>
        public GenderParameter()
        {
            _isMale = true;
            _isFemale = false;
        }

        public GenderParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        private const string ENTRY_IS_MALE = "Male";
        private const string ENTRY_IS_FEMALE = "Female";

        [Serialize(ENTRY_IS_MALE)]
        private bool _isMale;

        [Serialize(ENTRY_IS_FEMALE)]
        private bool _isFemale;

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Is Male attribute.
        /// </summary>
        public bool IsMale
        {
            get { return _isMale; }
            set
            {
                if (_isMale != value)
                {
                    _isMale = value;
                    // The notification names the property.
                    OnPropertyChanged(() => IsMale);
                }
            }
        }

        /// <summary>
        /// IsFemale attribute.
        /// </summary>
        public bool IsFemale
        {
            get { return _isFemale; }
            set
            {
                // An unchanged value returns without a change call.
                if (_isFemale != value)
                {
                    _isFemale = value;
                    OnPropertyChanged(() => IsFemale);
                }
            }
        }

        #endregion // /Public properties

        #region Overrides

        public override string ToString()
        {
            return String.Format("Enabled - {0}, IsMale - {1}, IsFemale - {2}", Enabled, IsMale, IsFemale);
        }
        #endregion // /Overrides
    }
}
