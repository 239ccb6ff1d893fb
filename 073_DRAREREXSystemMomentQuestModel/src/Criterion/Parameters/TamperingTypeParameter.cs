/*
 * Holds an array of integer tampering-type codes for a search criterion, tagged for serialization
 * under "TamperingType". The array starts null, and the setter calls OnPropertyChanged when a
 * different array is assigned.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of tampering types for search criterion.
    /// </summary>
    public class TamperingTypeParameter : SerializableParameter
    {
        public TamperingTypeParameter()
        {
        }

        public TamperingTypeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("TamperingType")]
        private int[] _tamperingType;

        /// <summary>
        /// Types of tampering.
        /// </summary>
        public int[] TamperingType
        {
            get { return _tamperingType; }
            set 
            {
                // Arrays compare by reference, so a new array with equal contents counts as a
                // change, while editing elements in place raises no call.
                if (_tamperingType != value)
                {
                    _tamperingType = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
