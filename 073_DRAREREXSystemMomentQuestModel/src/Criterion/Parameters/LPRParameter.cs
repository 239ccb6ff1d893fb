/*
 * Holds one license plate string for a search criterion, tagged for serialization under "LPR",
 * with a setter that calls OnPropertyChanged only when the text changes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Parameter contains LPR value.
    /// </summary>
    [Serializable]
    public class LPRParameter : SerializableParameter
    {
        public LPRParameter()
        {
        }

        public LPRParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Serializable fields

        /// <summary>
        /// Starts as "*" rather than an empty string; the initializer runs before either
        /// constructor's base call, so both paths begin from it.
        /// </summary>
        [Serialize("LPR")]
        private string _lpr = "*";

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// License plate number. 
        /// </summary>
        public string LPR
        {
            get { return _lpr; }
            set
            {
                if (_lpr != value)
                {
                    _lpr = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties
    }
}
