/*
 * Runs a value change animation on the frame timer from the service locator. It reads the start
 * value through a getter and pushes each computed frame value to a setter. Values are converted to
 * float arrays with the serializer registered for T, and T must be registered in AnimationHelper
 * before construction. Start subscribes to the timer only when no animation is running; otherwise
 * the base animation restarts from the current value and keeps the existing subscription.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.Component
{
    public class Animation<T> : ValueChangeAnimation<T>
    {
        protected Func<T> _getter;
        protected Action<T> _setter;
        protected AnimationCompletedDelegate _onComplete;

        private readonly IFrameTimer _animationTimer = ServiceLocator.GetInstance<IFrameTimer>();
        private readonly AnimationHelper.Serializer<T> _serializer = AnimationHelper.GetSerializer<T>();

        private bool IsStopped { get; set; }

        protected Animation(){}

        public Animation(Func<T> getter, Action<T> setter)
        {
            _getter = getter;
            _setter = setter;
        }

        protected void Start(T endValue, TimeSpan duration)
        {
            var continueAnimation = !IsFinished;
            Start(_getter(), endValue, (float) Math.Round(duration.TotalMilliseconds), null, continueAnimation);
            if(continueAnimation) 
                return;
            _animationTimer.Elapsed += onTimer;
            IsStopped = false;
        }

        public override void Stop(bool completedSuccessfully = false)
        {
            // IsStopped starts false, so the first Stop runs even if Start never ran; later calls
            // are ignored until Start subscribes again.
            if(IsStopped) 
                return;
            _animationTimer.Elapsed -= onTimer;
            IsStopped = true;
            base.Stop(completedSuccessfully);
            OnComplete(completedSuccessfully);
        }

        protected void OnComplete(bool completedSuccessfully)
        {
            _onComplete?.Invoke(completedSuccessfully);
            // Cleared after the call, so a completion callback fires at most once.
            _onComplete = null;
        }

        private void onTimer(object sender, EventArgs e)
        {
            // The setter is called only on ticks where the base animation reports a new step.
            if(ProcessNextStep()) _setter(CurrentValue);
        }

        protected override float[] Save(T value)
        {
            return _serializer.Save(value); 
        }

        protected override T Load(float[] data)
        {
            return _serializer.Load(data); 
        }
    }
}
