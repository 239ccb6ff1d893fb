/*
 * Holds a value that can be set at once or animated toward a target over the default animation
 * time, and calls the updater whenever the shown value changes. The base animation reads the
 * current value through a getter bound to Value. Its setter corrects and stores each frame without
 * touching the target. Setting Value stops any running animation and snaps the target to the new
 * value. Setting TargetValue, or calling SetValue with animation, starts or continues an animation
 * toward the corrected target. The optional corrector applies to every value and target, and the
 * change callback is told whether a target change was animated.
 */
using System;

namespace DRAREREX.Framework.UI.Component
{
    public class AnimatedProperty<T> : Animation<T>
    {
        private T _targetValue;
        private T _value;
        private readonly Func<T, T> _corrector;
        private readonly Action _updater;
        private readonly Action<bool> _targetValueChanged;

        public AnimatedProperty(Action updater, Func<T, T> corrector = null, Action<bool> targetValueChanged = null)
        {
            _corrector = corrector;
            _updater = updater;
            _targetValueChanged = targetValueChanged;
            // Value is still default(T) here, so both start at default and a first target equal to
            // default starts no animation.
            _targetValue = Value;
            _getter = () => Value;
            _setter = value => setValue(value, true);
        }

        public T Value
        {
            get { return _value; }
            set
            {
                Stop();
                setValue(value, true);
                setTargetValue(_value, false);
            }
        }

        public T TargetValue
        {
            get { return _targetValue; }
            set{setTargetValue(value, null);}
        }

        public T Speed
        {
            // Divides the current derivative by the default duration in seconds (0.5), so the
            // derivative is doubled to give a per-second rate.
            get{return Load(multiply(CurrentDerivative, 1/(float) AnimationHelper.DEFAULT_ANIMATION_TIME.TotalSeconds));}
            set
            { 
                var seconds = (float) AnimationHelper.DEFAULT_ANIMATION_TIME.TotalSeconds;
                // Aims a third of the default duration ahead: Value 10 with speed 6 gives target
                // 10 + 6 * 0.5 / 3 = 11.
                TargetValue = Load(add(Save(Value), multiply(Save(value), seconds / 3)));
            }
        }

        public void SetValue(T value, bool animated, AnimationCompletedDelegate onComplete = null)
        {
            if(animated)
                setTargetValue(value, onComplete);
            else
                Value = value;
        }

        public void SetInitialValue(T value)
        {
            Stop();
            // Unlike the Value setter, this does not call the updater.
            setValue(value, false);
            _targetValue = _value;
        }

        private void setTargetValue(T value, AnimationCompletedDelegate onComplete)
        {
            _onComplete = onComplete;
            // When the corrected target is unchanged, no animation starts and the completion
            // callback fires at once, with true only if the value already equals the requested
            // one.
            if(setTargetValue(value, true))
                Start(_targetValue, AnimationHelper.DEFAULT_ANIMATION_TIME);
            else if(_value.Equals(value))
                OnComplete(true);
            else
                OnComplete(false);
        }

        private bool setTargetValue(T value, bool animated)
        {
            value = corrected(value);
            if(_targetValue.Equals(value)) return false;
            _targetValue = value;
            if(_targetValueChanged != null)
                _targetValueChanged(animated);
            return true;
        }

        private void setValue(T value, bool invokeUpdater = true)
        {
            value = corrected(value);
            // A null current value never compares equal, so a reference-type value that starts
            // null is always assigned.
            if(_value?.Equals(value) == true) return;
            _value = value;
            if(invokeUpdater)
                _updater?.Invoke();
        }

        private T corrected(T value)
        {
            return _corrector == null ? value : _corrector(value);
        }
    }
}
