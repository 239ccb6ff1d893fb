using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    /// <summary>
    /// Базовая двонаправленная анимация
    /// </summary>
    internal abstract class BaseBidirectionalAnimation<T> : BaseAnimation
    {
        protected T FirstState { get; set; }

        protected T SecondState { get; set; }

        protected bool IsInverseAnimation { get; set; }

        /// <summary>
        /// Cобытие, сигнализирующее о завершении обратного проигрывания
        /// </summary>
        protected event EventHandler InverseAnimationCompleted;

        /// <summary>
        /// Cобытие, сигнализирующее о завершении прямого проигрывания
        /// </summary>
        protected event EventHandler DirectAnimationCompleted;

        /// <summary>
        /// Конструктор двонаправленной анимации
        /// </summary>
        protected BaseBidirectionalAnimation(string name, float animationLength, MapScene scene)
            : base(name, animationLength, scene)
        { }

        /// <summary>
        /// Старт анимации в прямом направлении
        /// </summary>
        protected void StartDirectAnimation()
        {
            // инвертируем время если необходимо
            Time = InvertTimeIfRunningAndInverseDirection(Time, IsInverseAnimation);
            // Keys are set after the time is mirrored; the direction flag is updated last because
            // the mirroring reads the old direction.
            SetAnimationTrackKeyFrames(FirstState, SecondState);
            IsInverseAnimation = false; // сбрасываем флаг обратного проигрывания
            BaseStart(); // запускаем
        }

        /// <summary>
        /// Старт анимации в обратном направлении
        /// </summary>
        protected void StartInverseAnimation()
        {
            // Example: with length 2 s, a direct run at 0.5 s switched to inverse gets Time 1.5 on
            // swapped keys, which is the same pose. If it is already inverse, false is passed and
            // Time stays as it is.
            Time = InvertTimeIfRunningAndInverseDirection(Time, !IsInverseAnimation); // инвертируем время если необходимо
            SetAnimationTrackKeyFrames(SecondState, FirstState); // устанавливаем ключевые кадры, местами
            IsInverseAnimation = true; // сообщаем об обратном проигрывании
            BaseStart(); // стартуем
        }

        /// <summary>
        /// Устанавливает порядок для ключей
        /// </summary>
        protected abstract void SetAnimationTrackKeyFrames(T startKeyFrameState, T endKeyFrameState);

        public virtual void SetKeyFrames(T firstState, T secondState)
        {
            FirstState = firstState;
            SecondState = secondState;
            // New keys follow the current direction, so a running animation keeps its orientation.
            if (IsInverseAnimation)
                SetAnimationTrackKeyFrames(SecondState, FirstState);
            else
                SetAnimationTrackKeyFrames(FirstState, SecondState);
        }

        /// <summary>
        /// Если идет проигрывание и задано обратное направление, то время инвертируется
        /// </summary>
        /// <returns>Новое, возможно, инвертированное значение</returns>
        protected float InvertTimeIfRunningAndInverseDirection(float time, bool inverseDirection)
        { 
            // Mirroring happens only during playback; a stopped animation keeps its Time as it is.
            return AnimationState.IsEnabled && inverseDirection 
                ? AnimationLength - time : time;
        }

        /// <summary>
        /// Переопределяем уведомление о завершении анимации
        /// </summary>
        protected override void NotifyComplete()
        {
            // Raises the event for the direction that has just finished.
            if (IsInverseAnimation)
                onInversAnimationComplete();
            else
                onDirectAnimationComplete();
        }

        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed)
            {
                if (disposeManagedResources)
                {
                    // Clearing the events drops references to subscribers.
                    DirectAnimationCompleted = null;
                    InverseAnimationCompleted = null;
                }
            }
            base.dispose(disposeManagedResources);
        }

        /// <summary>
        /// Воспроизведение обратной анимации завершено
        /// </summary>
        private void onInversAnimationComplete()
        {
            CallHelper.Call(InverseAnimationCompleted, this);
        }

        /// <summary>
        /// Воспроизведение прямой анимации завершено
        /// </summary>
        private void onDirectAnimationComplete()
        {
            CallHelper.Call(DirectAnimationCompleted, this);
        }
    }
}
