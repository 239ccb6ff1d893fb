/*
 * Holds a temperature range and a unit code for a search criterion, tagged for serialization under
 * "From", "To" and "Unit". Each setter calls OnPropertyChanged with a lambda naming its property
 * only when the value actually changes, and ToString reports all three with the inherited Enabled
 * flag.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of temperature criterion.
    /// </summary>
    [Serializable]
    public class TemperatureSpanParameter : SerializableParameter
    {
        public TemperatureSpanParameter()
        {
            // New instances span 0 to 50 with unit code 0. The deserialization constructor sets
            // none of these, so any value its base call leaves unassigned stays 0.
            _from = 0;
            _to = 50;
            _unit = 0u;
        }

        public TemperatureSpanParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        private const string ENTRY_TEMPERATURE_FROM = "From";

        private const string ENTRY_TEMPERATURE_TO   = "To";

        private const string ENTRY_TEMPERATURE_UNIT = "Unit";

        /// <summary>
        /// Unlike the speed range, nothing here swaps the bounds, so From may exceed To, and
        /// neither bound is limited.
        /// </summary>
        [Serialize(ENTRY_TEMPERATURE_FROM)]
        private int _from;

        [Serialize(ENTRY_TEMPERATURE_TO)]
        private int _to;

        /// <summary>
        /// Unsigned, so negative codes cannot be stored.
        /// </summary>
        [Serialize(ENTRY_TEMPERATURE_UNIT)]
        private uint _unit;

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Temperature from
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
        /// Temperature to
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

        /// <summary>
        /// Temperature measurement unit
        /// </summary>
        public uint Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    OnPropertyChanged(() => Unit);
                }
            }
        }

        #endregion // /Public properties

        #region Overrides

        public override string ToString()
        {
            return string.Format("Enabled - {0}, From - {1}, To - {2}, Unit -{3}", Enabled, From, To, Unit);
        }
        #endregion // /Overrides

    }
}
