/*
 * Moves a link line's light between two points over a fixed length of time. Construction builds
 * one numeric track whose animable value writes straight into the line, with key frames at time
 * zero and at the animation length. SetKeyFrames then fills in the start and end points, and Start
 * and Stop pass on to the base class while keeping IsFinished in step.
 */
using Axiom.Animating;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    using Axiom.Math;
    using DRAREREX.Framework.Utility;

    internal class LinkLineAnimation : BaseAnimation
    {
        DRAREREX.System.Map.Contracts.ILinkLine _linkLine;
        /// <summary>
        /// Holds the two key frames made in setupAnimation, which SetKeyFrames reaches by index 0
        /// and 1.
        /// </summary>
        NumericAnimationTrack _animationTrack;
        public bool IsFinished { get; set; }
        public bool IsEnabled { get { return AnimationState.IsEnabled; } }

        //----------------------------------------------------------------------
        public LinkLineAnimation(DRAREREX.System.Map.Contracts.ILinkLine linkLine, 
            string name, 
            float animationLength, 
            DRAREREX.System.Map.Contracts.IMapScene scene) 
            : base(name, animationLength, scene)
        {
            _linkLine = Guard.ArgumentNotNull(linkLine, "linkLine");

            setupAnimation();
        }

        //----------------------------------------------------------------------
        public void SetKeyFrames(Vector2 startPoint, Vector2 endPoint)
        {
            ((NumericKeyFrame)_animationTrack.KeyFrames[0]).NumericValue = startPoint;
            ((NumericKeyFrame)_animationTrack.KeyFrames[1]).NumericValue = endPoint;
        }

        //----------------------------------------------------------------------
        public void Start()
        {
            // Cleared before BaseStart so that an animation restarted after Stop no longer reports
            // itself as finished.
            IsFinished = false;
            BaseStart();
        }

        //----------------------------------------------------------------------
        public override void Stop()
        {
            IsFinished = true;
            base.Stop();
        }

        //----------------------------------------------------------------------
        void setupAnimation()
        {
            // Track handle 0; every interpolated point on this track goes through
            // LinkLineAnimableValue into _linkLine.
            _animationTrack = Animation.CreateNumericTrack(0, new LinkLineAnimableValue(_linkLine));
            // Key frame 0 at time zero and key frame 1 at AnimationLength must be created in this
            // order, because SetKeyFrames casts and fills them by those indexes.
            _animationTrack.CreateKeyFrame(0);
            _animationTrack.CreateKeyFrame(AnimationLength);
        }
    }
}
