using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    /// <summary>
    /// Criterion for a temperature range. Its version is at least the base's time filter version (1),
    /// so the time filter is read back; the temperature is in every version's data.
    /// </summary>
    [Serializable]
    public class TemperatureCriterion : SerializableCriterion
    {
        protected const int CURRENT_VERSION = 1;

        [Serialize("Temperature", MinVersion = 0)]
        private readonly TemperatureSpanParameter _temperature;

        protected override int GetSerializationVersion()
        {
            return CURRENT_VERSION;
        }

        public TemperatureCriterion()
        {
            // The field is readonly, so the default can only be set here; the deserializing
            // constructor relies on the stored value instead.
            _temperature = new TemperatureSpanParameter() { Enabled = true, IsVisible = true };
            FillParameterList();
        }

        public TemperatureCriterion(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FillParameterList();
        }

        /// <summary>
        /// Adds the temperature span after the base parameters.
        /// </summary>
        protected override void FillParameterList()
        {
            base.FillParameterList();
            ParameterList.Add(_temperature);
        }
    }
}
