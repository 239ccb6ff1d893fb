/*
 * Holds one make-and-model string for a search criterion, starting empty and tagged for
 * serialization under "Model".
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Contains make and model of transport objects
    /// </summary>
    [Serializable]
    public  class ModelParameter : SerializableParameter
    {
        public ModelParameter()
        {
        }

        public ModelParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        [Serialize("Model")]
        private string _model = String.Empty;

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// Model of moving object.
        /// </summary>
        public string Model
        {
            get { return _model; }
            set 
            {
                // Strings compare by value, so reassigning the same text skips the change call.
                // Null and empty are different values here, so switching between them counts as a
                // change.
                if (_model != value)
                {
                    _model = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties
    }
}
