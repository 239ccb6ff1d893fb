/*
 * Holds a speed range for a search criterion as two ints tagged for serialization under "From" and
 * "To". New instances span 0 to MAX_VEHICLE_SPEED, and restored instances pass through
 * NormalizeSpeedRange so their lower bound never exceeds the upper one.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of speed span for search criterion.
    /// </summary>
    [Serializable]
    public class SpeedSpanParameter : SerializableParameter
    {
        /// <summary>
        /// Max vehicle speed (km/h)
        /// </summary>
        public const int MAX_VEHICLE_SPEED = 450;

        public SpeedSpanParameter()
        {
            _from = 0; 
            // The setters do not check against this maximum or keep From at or below To.
            _to = MAX_VEHICLE_SPEED;
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public SpeedSpanParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Hack v2: Есть отличия в настройках поиска по скоростям
            NormalizeSpeedRange();
        }

        #region Serializable fields

        private const string ENTRY_SPEED_FROM = "From";

        private const string ENTRY_SPEED_TO = "To";

        [Serialize(ENTRY_SPEED_FROM)]
        private int _from;

        [Serialize(ENTRY_SPEED_TO)]
        private int _to;

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Speed from
        /// </summary>
        public int From
        {
            get { return _from; }
            set
            {
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(() => From);
                }
            }
        }

        /// <summary>
        /// Speed to
        /// </summary>
        public int To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(() => To);
                }
            }
        }

        #endregion // /Public properties

        #region Overrides
        
        public override string ToString()
        {
            return string.Format("Enabled - {0}, From - {1}, To - {2}", Enabled, From, To);
        }
        #endregion // /Overrides

        /// <summary>
        /// Swaps the bounds when To is below From, so From 120 and To 30 become From 30 and To 120;
        /// equal bounds are left as they are. The fields are written directly, so no
        /// OnPropertyChanged call is made, and callers that set the bounds through the properties
        /// must call this themselves.
        /// </summary>
        public void NormalizeSpeedRange()
        {
            if (_to >= _from)
            {
                return;
            }

            var tmp = _from;
            var to = _to;
            _to = tmp;
            _from = to;
        }
    }
}
