/*
 * Holds one title string for a search criterion, starting empty and tagged for serialization under
 * "Title". The default constructor builds new instances and the SerializationInfo constructor
 * leaves restoring to the base class.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of title condition for search criterion.
    /// </summary>
    [Serializable]
    public class TitleParameter : SerializableParameter
    {
        public TitleParameter()
        {
        }

        public TitleParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields
        
        /// <summary>
        /// The initializer runs before the base call in either constructor, so both paths start
        /// from String.Empty.
        /// </summary>
        [Serialize("Title")]
        private string _title = String.Empty;

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// Title.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                // Strings compare by value, so assigning the same text skips OnPropertyChanged.
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties
    }
}
