namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Provides a mechanism that prevents flooding the Track timeline with a contiguous block of empty-valued numbers.
    /// The throttling algorithm emits a controlled number of contiguous empty values, only then it allows the empty values to be processed.
    /// If it were not for the throttling, too many empty values would pollute the audio Track display with a flat surface and obfuscate audio peaks (or troughs) of interest to our operator.
    /// </summary>
    public class AudioTrackingValueThrottling
    {
        /// <summary>
        /// Up to this many consecutive zero levels are held back; the next zero after that passes
        /// through and starts a new run.
        /// </summary>
        public const int MAX_EMPTY_VALUE_THROTTLED = 20;
        private int _emptyValueCounter = 0;
        /// <summary>
        /// Resets the throttling status.
        /// </summary>
        public void ResetValue()
        {
            // Setting the counter to the limit rather than zero lets the very next zero pass
            // through instead of being held back.
            _emptyValueCounter = MAX_EMPTY_VALUE_THROTTLED;
        }

        /// <summary>
        /// The method contains the essence of the throttling algorithm by checking for an incoming empty value, 
        /// then checking the throttling status if effective.
        /// </summary>
        /// <param name="fittedValue"></param>
        /// <returns>Returns true if this method is in throttling status to prevent the incoming empty audio level on passing through onwards (down through the View-Timeline pipeline).</returns>
        public bool ThrottleEmptyValue(int fittedValue)
        {

            // Empty value pass check.
            if (fittedValue == 0 && _emptyValueCounter < MAX_EMPTY_VALUE_THROTTLED)
            {
            	//Increment the counter until hitting MAX_EMPTY_VALUE_THROTTLED limit. Then keep streaming through the empty value.
                _emptyValueCounter++;

                //Throttling is effective, stop and don't send this empty value to downward in the View-Timeline bus stop, i.e. AudioTrack.AddTrackingValue method.
                return true;
            }

            // Throttling is reset, because either we exceeded contiguous empty values in the stream, or a non empty value presented.
            _emptyValueCounter = 0; // Reset the counter to 0 only upon a condition of the incoming value being non-empty OR empty values exceeded the limit.

            // A zero reaching this point passed and also resets the counter, so a long silence
            // yields one passed zero after every 20 held back.
            return false;
        }
    }
}
