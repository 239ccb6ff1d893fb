using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Video.OpenGL.Model
{
    /// <summary>
    /// Calculator of audio level of some data.
    /// Equalizer data is sliced to bands. Each band has band power (in dB).
    /// </summary>
    public class AudioLevelCalculator
    {
        /// <summary>
        /// Calculate total audio level of passed equalizer data. 
        /// Equilizer data is sliced to the bands.
        /// Also each band has power, in dB.
        /// Result is calculated as:
        /// 10 * log( average(pow(10, bandPower / 10))
        /// </summary>
        /// <param name="equalizerDataValues">
        /// Dictionary from band index to band power.
        /// </param>
        /// <returns>
        /// Calculated audio level.
        /// </returns>
        public static double CalculateTotalAudioLevel(IDictionary<int, double> equalizerDataValues)
        {
            // An empty dictionary returns 0 here, because Log10 of the empty average would be
            // undefined.
            if (equalizerDataValues.Count == 0)
            {
                return 0;
            }

            // Averages band powers in linear scale, not in dB. For bands of 0 dB and 10 dB the
            // linear values are 1 and 10, their mean is 5.5, and the result is about 7.4 dB.
            var valueScaledPower = equalizerDataValues.Sum(pair => Math.Pow(10, pair.Value / 10)) / equalizerDataValues.Count;
            var totalAudioLevel = 10 * Math.Log10(valueScaledPower);

            return totalAudioLevel;
        }
    }
}
