using System;
using Axiom.Animating;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    /// <summary>
    /// Wraps one Axiom Animation and its state, both keyed by Name. Time advances on scene frames
    /// without looping, and the animation stops and notifies once Time reaches Length.
    /// </summary>
    internal abstract class BaseAnimation : DisposableObject
    {
        private bool _isStartupFrame;
        protected readonly MapScene Scene;

        public string Name { get; set; }

        protected Animation Animation { get; private set; }

        protected AnimationState AnimationState { get; private set; }

        /// <summary>
        /// Длительность анимации в секундах
        /// </summary>
        protected float AnimationLength { get; private set; }

        protected SceneManager SceneManager { get; private set; }

        /// <summary>
        /// Текущее время прокрутки анимации в секундах
        /// </summary>
        public float Time
        {
            get => AnimationState.Time;
            set => AnimationState.Time = value;
        }

        /// <summary>
        /// Базовый конструктор анимации
        /// </summary>
        /// <param name="name">Имя анимации</param>
        /// <param name="animationLength">Длительность</param>
        /// <param name="mapScene">Сцена, в которой происходит анимация</param>
        protected BaseAnimation(string name, float animationLength, IMapScene mapScene)
        {
            // Name keys creation and DestroyAnimation in the scene manager, so it has to be unique
            // there.
            Name = Guard.ArgumentNotNullOrEmpty(name, "name");// устанавливаем уникальное имя
            Scene = Guard.ArgumentNotNull(mapScene as MapScene, "mapScene");// устанавливаем сцену
            SceneManager = Guard.ArgumentNotNull(Scene.SceneManager, "SceneManager"); // привязываем к сцене
            AnimationLength = animationLength;

            Animation = SceneManager.CreateAnimation(Name, AnimationLength); // создаем непосредственно анимацию, передаем длину в секундах, на выходе получаем ключевые кадры
            AnimationState = SceneManager.CreateAnimationState(Name); // задаем состояние анимации
            AnimationState.Loop = false; // задаем цикличность

            // подписываемся на событийный сигнал
            Scene.FrameStarted += scene_FrameStarted;
            Scene.FrameEnded += scene_FrameEnded;
        }

        /// <summary>
        /// Базовый метод запуска анимации
        /// </summary>
        protected void BaseStart()
        {
            // The first frame after a start adds no time, so playback does not jump by the gap
            // since the previous frame.
            _isStartupFrame = true; // выставляем флаг о запуске
            AnimationState.IsEnabled = true; // включаем состяние анимации
        }

        /// <summary>
        /// Базовый метод останова анимации
        /// </summary>
        public virtual void Stop()
        {
            AnimationState.IsEnabled = false; // выключаем состяние анимации
        }

        /// <summary>
        /// Уведомление о завершении анимации
        /// </summary>
        protected virtual void NotifyComplete(){}

        /// <summary>
        /// Проверка на завершенность анимации
        /// </summary>
        protected virtual bool CheckCompleted()
        {
            // Completion needs Time to reach Length within RealEqual tolerance.
            return Axiom.Math.Utility.RealEqual(AnimationState.Time, AnimationState.Length);
        }

        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed)
            {
                if (disposeManagedResources)
                {
                    Stop();
                    // Stop comes before the animation is destroyed; the frame handlers are
                    // detached afterwards.
                    SceneManager.DestroyAnimation(Name);
                    Scene.FrameStarted -= scene_FrameStarted;
                    Scene.FrameEnded -= scene_FrameEnded;
                }
            }
            base.dispose(disposeManagedResources);
        }

        private void scene_FrameStarted(object sender, DRAREREX.Framework.UI.Contracts.FrameTimeEventArgs e)
        {
            if (!AnimationState.IsEnabled) return;
            // A freshly started animation skips exactly one time step.
            if (!_isStartupFrame)
                AnimationState.AddTime(e.TimeSinceLastFrame);
            else
                _isStartupFrame = false;
        }

        private void scene_FrameEnded(object sender, DRAREREX.Framework.UI.Contracts.FrameTimeEventArgs e)
        {
            if (!AnimationState.IsEnabled) return;
            // Checked at frame end, after that frame's time has been added.
            if (CheckCompleted()) // если анимация завершилась
            {
                Stop(); // выключаем текущую анимацию
                NotifyComplete(); // уведомление о завершении анимации
            }
        }
    }
}
