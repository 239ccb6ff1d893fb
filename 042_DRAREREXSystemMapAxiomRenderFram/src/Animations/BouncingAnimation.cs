using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    /// <summary>
    /// Makes a camera marker jump while it is started: each jump lasts jumpTime seconds, the marker dropping from
    /// maxHeight and bouncing (BounceEaseCalculator), then rests pauseTime seconds; stopping lands the marker.
    /// Time advances on the scene's frames.
    /// </summary>
    internal sealed class BouncingAnimation : IDisposable
    {
        private readonly float _jumpTime;
        private readonly float _pauseTime;
        private readonly VideoCameraMarkerEntity _camera;
        private readonly float _maxHeight;
        private readonly BounceEaseCalculator _easing;
        private float _time;
        private bool _isStarted;

        public BouncingAnimation(float jumpTime, float pauseTime, VideoCameraMarkerEntity camera, float maxHeight,
            int bounces, double bounciness)
        {
            _jumpTime = jumpTime;
            _pauseTime = pauseTime;
            _camera = camera;
            _maxHeight = maxHeight;
            _easing = new BounceEaseCalculator(bounces, bounciness);
        }

        public void Start()
        {
            if (_isStarted)
                return;
            _isStarted = true;
            _time = 0;
            _camera.Scene.FrameStarted += scene_FrameStarted;
        }

        public void Stop()
        {
            if (!_isStarted)
                return;
            _isStarted = false;
            _camera.Scene.FrameStarted -= scene_FrameStarted;
            _camera.CurrentBounceHeight = 0;
        }

        public void Dispose() => Stop();

        private void scene_FrameStarted(object sender, FrameTimeEventArgs e)
        {
            _time = (_time + e.TimeSinceLastFrame) % (_jumpTime + _pauseTime);
            _camera.CurrentBounceHeight = _time < _jumpTime
                ? (float)(_maxHeight * _easing.Ease(_time / _jumpTime))
                : 0;
        }
    }
}
