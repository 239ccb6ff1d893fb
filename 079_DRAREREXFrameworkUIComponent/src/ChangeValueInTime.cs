/*
 * Toggles a named property of an object by reflection between an on and an off value. The flip
 * happens on the first frame-timer tick after the given number of milliseconds, and the stopwatch
 * is then restarted. StopToggle writes the off value and unsubscribes from the timer.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.Component
{
    public class  ChangeValueInTime
    {
        private object _obj;
        private Type _type;
        private string _info;
        private object _value;
        private object _value_on, _value_off;
        private int _ms;
        private bool _autoStop;

        readonly IFrameTimer _frameTimer = ServiceLocator.GetInstance<IFrameTimer>();
        readonly Stopwatch _stopwatch = new Stopwatch();
        
        public void StartToggle(object obj, Type type, string info,
                                object value_on, object value_off, int ms)
        {
            _autoStop = false;

            _ms = ms;
            _obj = obj; _type = type;
            _info = info;
            _value_on = value_on; _value_off = value_off;

            _stopwatch.Start();

            _frameTimer.Elapsed += frameTimer_Toggle;
        }

        public void StopToggle()
        {
            // The property is looked up by name on each call; if no such property exists, nothing
            // is written.
            var prop = _type.GetProperty(_info);
            if(prop != null)
                prop.SetValue(_obj, _value_off, null);

            cancel();
        }

        private void cancel()
        {
            _frameTimer.Elapsed -= frameTimer_Toggle;
        }

        private void frameTimer_Toggle(object sender, EventArgs e)
        {
            // With ms 500, ticks are skipped until more than 500 ms have passed.
            if(_stopwatch.ElapsedMilliseconds <= _ms)
                return;

            // Compares references, which works because _value always holds one of the two stored
            // objects. From the starting null, the first flip gives the on value unless the on
            // value is itself null.
            _value = _value == _value_on ? _value_off : _value_on;

            var prop = _type.GetProperty(_info);
            if(prop != null)
                prop.SetValue(_obj, _value, null);

            if(_autoStop)
            {
                cancel();
                return;
            }

            _stopwatch.Reset();
            _stopwatch.Start();
        }
    }
}
