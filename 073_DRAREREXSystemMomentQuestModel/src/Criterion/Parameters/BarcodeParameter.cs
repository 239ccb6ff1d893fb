/*
 * Holds one barcode string for a search criterion, starting empty and tagged for serialization
 * under "Barcode". The default constructor builds new instances, the SerializationInfo constructor
 * leaves restoring to the base class, and the Barcode setter calls OnPropertyChanged only when the
 * text changes.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Parameter contains barcode of products 
    /// </summary>
    [Serializable]
    public class BarcodeParameter : SerializableParameter
    {
        public BarcodeParameter()
        {
        }

        public BarcodeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        [Serialize("Barcode")]
        private string _barcode = String.Empty;

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Barcode.
        /// </summary>
        public string Barcode
        {
            get { return _barcode; }
            set
            {
                // Strings compare by value, so assigning equal text, even as a different string
                // instance, skips the change call.
                if (_barcode != value)
                {
                    _barcode = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties
    }
}
