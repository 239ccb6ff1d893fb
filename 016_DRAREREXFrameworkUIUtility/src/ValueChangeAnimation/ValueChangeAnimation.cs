/*
 * Animates a value of type T by flattening it into a float array with Save, moving every element
 * along one cubic curve as progress t goes from 0 to 1, and rebuilding values with Load. Start
 * computes the curve's four coefficient arrays from the start value, the end value and the start
 * slope; the slope at the end is always zero, so the motion comes to rest. Progress comes from a
 * Stopwatch: the caller calls ProcessNextStep on each tick and reads CurrentValue until
 * ProcessNextStep returns false. A smooth continue retargets a running animation from its current
 * value and slope without restarting the timer.
 */
using System.Diagnostics;
using System.Linq;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public abstract class ValueChangeAnimation<T>
    {
        private const float START_VALUE = 0;
        private const float END_VALUE = 1;

        private float _durationInMilliseconds;
        private Stopwatch _stopWatch;
        /// <summary>
        /// Elapsed milliseconds at the last smooth continue; progress is measured from this point.
        /// </summary>
        private double _stopwatchOffset;
        /// <summary>
        /// _a to _d are the per-element coefficients of p(t) = _a·t³ + _b·t² + _c·t + _d, so _d is
        /// the start value and _c is the start slope.
        /// </summary>
        private float[] _a;
        private float[] _b;
        private float[] _c;
        private float[] _d;
        private float _t;

        /// <summary>
        /// Save and Load must be inverses that keep the same element order and length, because
        /// every calculation works element by element.
        /// </summary>
        protected abstract float[] Save(T value);
        protected abstract T Load(float[] data);

        public static TResult Create<TResult>(T startValue, T endValue, float durationInMilliseconds) where TResult : ValueChangeAnimation<T>, new()
        {
            var result = new TResult();
            result.Start(startValue, endValue, durationInMilliseconds);
            return result;
        }

        /// <summary>
        /// A zero duration starts no stopwatch, so a new instance reports IsFinished. For reference
        /// types, the coefficients stay null until Start is called.
        /// </summary>
        protected ValueChangeAnimation()
        {
            //по умолчанию анимация значений это всегда абсолютные значения (float, int, Rectangle...), так что можно при создании всегда инициализировать что-нибудь дефолтное
            if (typeof(T).IsValueType)
            {
                //дефолтный newValue не специфицируется - таким образом, стартуем и заканчиваем один и тот же state
                Start(default(T), default(T), START_VALUE);
            }
        }

        public void Start(T startValue, T endValue, float durationInMilliseconds, float[] startDerivative = null, bool smoothContinue = false)
        {
            var a = Save(startValue);
            var b = Save(endValue);
            var c = startDerivative;
            var d = new float[a.Length];
            var restart = true;

            if (startDerivative == null)
            {
                if (smoothContinue)
                {
                    if (!IsFinished && _a != null)
                    {
                        // Retargeting to the end that the running animation already heads for
                        // changes nothing and keeps the timer as it is.
                        if (equal(b, value(END_VALUE)))
                        {
                            return;
                        }
                        restart = false;

                        // nextStep must run first, so that _t, the slope and the value are taken
                        // at the current moment. All three are read from the old coefficients
                        // before those are replaced below.
                        _stopwatchOffset = nextStep();
                        c = derivative(_t);
                        a = value(_t);
                    }
                    else
                    {
                        // An animation that is not running starts at rest. With zero slope at both
                        // ends, the curve becomes a + (b − a)(3t² − 2t³).
                        c = new float[a.Length];
                    }

                }
                else
                {
                    // A start slope of 3(b − a) gives p(t) = a + (b − a)(1 − (1 − t)³), an
                    // ease-out: going from 0 to 10, t = 0.5 gives 8.75.
                    c = multiply(add(b, multiply(a, -1)), 3);
                }
            }

            _d = a;
            _c = c;
            // The local d is the end slope, all zeros. These two lines solve p(1) = b and p'(1) =
            // d for the cubic and quadratic coefficients.
            _a = add(c, multiply(a, 2), multiply(b, -2), d);
            _b = multiply(add(d, multiply(c, -1), multiply(_a, -3)), 0.5f);
            _durationInMilliseconds = durationInMilliseconds;

            //если smoothRestart, то отсчет таймера и _t не начинаем сначала, а работаем дальше
            if (restart && _durationInMilliseconds != 0)
            {
                _stopWatch = Stopwatch.StartNew();
                _stopwatchOffset = 0;
            }

            _t = START_VALUE;
        }

        public virtual void Stop(bool completedSuccessfully = false)
        {
            _t = END_VALUE;
            _stopWatch = null;
        }

        /// <summary>
        /// Начальное значение анимации
        /// </summary>
        public T BeginValue
        {
            get
            {
                return Load(value(START_VALUE));
            }
        }

        /// <summary>
        /// Текущее значение анимации
        /// </summary>
        public T CurrentValue
        {
            get
            {
                return Load(value(_t));
            }
        }

        /// <summary>
        /// Конечное значение анимации (с учетом смещений)
        /// </summary>
        public T FinishValue
        {
            get
            {
                return Load(value(END_VALUE));
            }
        }

        /// <summary>
        /// Оставшееся время анимации
        /// </summary>
        public float RemainingDuration
        {
            get
            {
                if (_stopWatch == null)
                    return 0;
                // Clamped to [0, duration] and measured from the last restart of the stopwatch.
                return ((float)(_durationInMilliseconds - _stopWatch.Elapsed.TotalMilliseconds)).FitToInterval(0f, _durationInMilliseconds);
            }
        }

        /// <summary>
        /// Текущая производная
        /// </summary>
        public float[] CurrentDerivative
        {
            get
            {

                return derivative(_t);
            }
        }

        /// <summary>
        /// Анимация закончилась
        /// </summary>
        public bool IsFinished
        {
            get
            {
                return _t.FloatEqual(1) || _stopWatch == null;
            }
        }

        /// <summary>
        /// Also returns true for the step that reaches the end and then stops, so the next call
        /// returns false.
        /// </summary>
        public bool ProcessNextStep()
        {
            if (IsFinished)
                return false;
            nextStep();
            if (_t.FloatEqual(1))
                Stop(true);
            return true;
        }

        private double nextStep()
        {
            // With a 200 ms duration and an offset of 300, an elapsed time of 400 gives t = 0.5;
            // the result is clamped to [0, 1].
            var time = _stopWatch.Elapsed.TotalMilliseconds;
            //если во время отсчета таймера поменялись input-значения, то их связь с _t можно выстроить вот так:
            _t = ((float)(time - _stopwatchOffset) / _durationInMilliseconds).FitToInterval(0f, 1f);
            return time;
        }

        private float[] value(float t)
        {
            var tt = t * t;
            var ttt = tt * t;
            return add(multiply(_a, ttt), multiply(_b, tt), multiply(_c, t), _d);
        }

        private float[] derivative(float t)
        {
            return add(multiply(_a, t * t * 3), multiply(_b, t * 2), _c);
        }

        protected static float[] multiply(float[] data, float value)
        {
            return data.Select(d => d * value).ToArray();
        }

        protected static float[] add(float[] data1, float[] data2)
        {
            return data1.Zip(data2, (d1, d2) => d1 + d2).ToArray();
        }

        private static float[] add(float[] data1, float[] data2, float[] data3)
        {
            return add(add(data1, data2), data3);
        }

        private static float[] add(float[] data1, float[] data2, float[] data3, float[] data4)
        {
            return add(add(data1, data2), add(data3, data4));
        }

        private static bool equal(float[] data1, float[] data2)
        {
            if (data1.Length != data2.Length)
            {
                return false;
            }

            for (int i = 0; i < data1.Length; i++)
            {
                if (!data1[i].FloatEqual(data2[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
