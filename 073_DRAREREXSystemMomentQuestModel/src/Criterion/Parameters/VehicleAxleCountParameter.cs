/*
 * Holds one axle count for a search criterion, tagged for serialization under "Count". The setter
 * calls OnPropertyChanged only when the count changes, and ToString adds the inherited Enabled
 * flag.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of axle count for search criterion.
    /// </summary>
    [Serializable]
    public class VehicleAxleCountParameter : SerializableParameter
    {
        /// <summary>
        /// Max axle count value
        /// </summary>
        public const int MAX_AXLE_COUNT = 50;

        /// <summary>
        /// Sets nothing, so new instances start with a count of 0.
        /// </summary>
        public VehicleAxleCountParameter()
        {
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public VehicleAxleCountParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Serializable fields

        private const string ENTRY_AXLE_COUNT = "Count";

        [Serialize(ENTRY_AXLE_COUNT)]
        private int _count;

        #endregion // /Serializable fields

        #region Public properties
        
        /// <summary>
        /// Count.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                // The setter neither clamps to MAX_AXLE_COUNT nor rejects negative values; any int
                // is stored.
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // /Public properties

        #region Overrides

        /// <summary>
        /// Reports the stored count as is, even when it lies outside 0 to MAX_AXLE_COUNT.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Enabled - {0}, Count - {1}", Enabled, Count);
        }
        #endregion // /Overrides
    }
}
