/*
 * Evenly spaced fixed positions between a minimum and a maximum, used to step a value to the next
 * lower or higher fixed position. The constructor fills the array once. MinValue and MaxValue are
 * its first and last entries, and PreferredValue is the maximum.
 */
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public struct MapTopViewportPositionRange
    {
        private readonly float[] _fixedValues;

        public int CountOfFixedValues { get; private set; }

        /// <summary>
        /// A default struct has no array, so these getters need an instance built by the
        /// constructor.
        /// </summary>
        public float MinValue { get { return _fixedValues.First();  } }
        public float MaxValue { get { return _fixedValues.Last(); } }
        public float PreferredValue { get { return MaxValue; } }

        public MapTopViewportPositionRange(float minValue, float maxValue, int countOfFixedValues)
            : this()
        {
            CountOfFixedValues = countOfFixedValues;
            int intervalCount = CountOfFixedValues - 1;
            // Example: min 0, max 10 and a count of 3 give 2 intervals, a delta of 5, and the
            // values 0, 5, 10.
            float delta = (maxValue - minValue)/intervalCount;

            _fixedValues = new float[CountOfFixedValues];
            for (int i = 0; i < CountOfFixedValues; i++)
            {
                _fixedValues[i] = minValue + i * delta;
            }
        }

        /// <summary>
        /// After FitToInterval against the range, returns the largest fixed value strictly below; a
        /// value equal to MinValue is returned as is. With 0, 5, 10: 7 gives 5 and 5 gives 0.
        /// </summary>
        public float GetPrevFixedValue(float currentValue)
        {
            currentValue = MathHelper.FitToInterval(currentValue, MinValue, MaxValue);

            return MathHelper.FloatEqual(currentValue, MinValue)
                       ? currentValue
                       : _fixedValues.Last(fixedValue => fixedValue < currentValue);
        }

        /// <summary>
        /// Mirrors GetPrevFixedValue: returns the smallest fixed value strictly above, or the value
        /// itself at MaxValue. With 0, 5, 10: 0 gives 5 and 7 gives 10.
        /// </summary>
        public float GetNextFixedValue(float currentValue)
        {
            currentValue = MathHelper.FitToInterval(currentValue, MinValue, MaxValue);

            return MathHelper.FloatEqual(currentValue, MaxValue)
                       ? currentValue
                       : _fixedValues.First(fixedValue => fixedValue > currentValue);
        }
    }
}
