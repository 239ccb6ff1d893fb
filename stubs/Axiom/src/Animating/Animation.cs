// Stand-in for Axiom.Animating.Animation, AnimationState, the animation tracks and key frames of the Axiom 3D engine:
// key frames at times along an animation, interpolated linearly (real math) and applied to their animable values and
// nodes. Node key frames are relative to the node's initial state, which here is the origin with no rotation (the
// engine's default). With no render loop here, an enabled state applies its animation whenever its time changes.
using System;
using System.Collections.Generic;
using Axiom.Core;
using Axiom.Math;

namespace Axiom.Animating
{
    public enum InterpolationMode
    {
        Linear,
        Spline
    }

    public class KeyFrame
    {
        public KeyFrame(float time)
        {
            Time = time;
        }

        public float Time { get; }
    }

    public class NumericKeyFrame : KeyFrame
    {
        public NumericKeyFrame(float time) : base(time)
        {
        }

        /// <summary>
        /// A Real or a Vector2, as the track's animable value takes.
        /// </summary>
        public object NumericValue { get; set; }
    }

    public class TransformKeyFrame : KeyFrame
    {
        public TransformKeyFrame(float time) : base(time)
        {
        }

        public Vector3 Translate { get; set; } = Vector3.Zero;

        public Vector3 Scale { get; set; } = Vector3.UnitScale;

        public Quaternion Rotation { get; set; } = Quaternion.Identity;
    }

    public abstract class AnimationTrack
    {
        protected AnimationTrack(ushort handle)
        {
            Handle = handle;
        }

        public ushort Handle { get; }

        public List<KeyFrame> KeyFrames { get; } = new List<KeyFrame>();

        protected abstract KeyFrame NewKeyFrame(float time);

        public KeyFrame CreateKeyFrame(float time)
        {
            var keyFrame = NewKeyFrame(time);
            var index = KeyFrames.FindIndex(k => k.Time > time);
            KeyFrames.Insert(index < 0 ? KeyFrames.Count : index, keyFrame);
            return keyFrame;
        }

        /// <summary>
        /// The key frames around the time and the fraction of the way from the first to the second.
        /// </summary>
        protected bool GetKeyFramesAt(float time, out KeyFrame first, out KeyFrame second, out double t)
        {
            first = second = null;
            t = 0;
            if (KeyFrames.Count == 0)
                return false;
            first = KeyFrames[0];
            second = first;
            foreach (var keyFrame in KeyFrames)
            {
                second = keyFrame;
                if (keyFrame.Time >= time)
                    break;
                first = keyFrame;
            }
            t = second.Time > first.Time ? (time - first.Time) / (second.Time - first.Time) : 0;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return true;
        }

        public abstract void Apply(float time);
    }

    public class NumericAnimationTrack : AnimationTrack
    {
        public NumericAnimationTrack(ushort handle, AnimableValue target) : base(handle)
        {
            TargetAnimable = target;
        }

        public AnimableValue TargetAnimable { get; }

        public NumericKeyFrame CreateNumericKeyFrame(float time) => (NumericKeyFrame)CreateKeyFrame(time);

        protected override KeyFrame NewKeyFrame(float time) => new NumericKeyFrame(time);

        public override void Apply(float time)
        {
            if (!GetKeyFramesAt(time, out var first, out var second, out var t))
                return;
            var a = ((NumericKeyFrame)first).NumericValue;
            var b = ((NumericKeyFrame)second).NumericValue;
            if (a is Vector2 va && b is Vector2 vb)
                TargetAnimable.ApplyDeltaValue(new Vector2(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t));
            else if (a != null && b != null)
            {
                double ra = toDouble(a), rb = toDouble(b);
                TargetAnimable.ApplyDeltaValue((Real)(ra + (rb - ra) * t));
            }
        }

        private static double toDouble(object value) => value is Real real ? (double)real : Convert.ToDouble(value);
    }

    public class NodeAnimationTrack : AnimationTrack
    {
        public NodeAnimationTrack(ushort handle, Node target) : base(handle)
        {
            TargetNode = target;
        }

        public Node TargetNode { get; }

        public TransformKeyFrame CreateNodeKeyFrame(float time) => (TransformKeyFrame)CreateKeyFrame(time);

        protected override KeyFrame NewKeyFrame(float time) => new TransformKeyFrame(time);

        public override void Apply(float time)
        {
            if (TargetNode == null || !GetKeyFramesAt(time, out var first, out var second, out var t))
                return;
            var a = (TransformKeyFrame)first;
            var b = (TransformKeyFrame)second;
            TargetNode.Position = a.Translate + (b.Translate - a.Translate) * t;
            TargetNode.Scale = a.Scale + (b.Scale - a.Scale) * t;
            TargetNode.Orientation = nlerp(a.Rotation, b.Rotation, t);
        }

        // Normalized linear interpolation along the shorter arc.
        private static Quaternion nlerp(Quaternion a, Quaternion b, double t)
        {
            double dot = a.w * b.w + a.x * b.x + a.y * b.y + a.z * b.z;
            double sign = dot < 0 ? -1 : 1;
            double w = a.w + (sign * b.w - a.w) * t, x = a.x + (sign * b.x - a.x) * t;
            double y = a.y + (sign * b.y - a.y) * t, z = a.z + (sign * b.z - a.z) * t;
            double length = System.Math.Sqrt(w * w + x * x + y * y + z * z);
            return length == 0 ? b : new Quaternion(w / length, x / length, y / length, z / length);
        }
    }

    public class Animation
    {
        private readonly List<AnimationTrack> _tracks = new List<AnimationTrack>();

        public Animation(string name, float length)
        {
            Name = name;
            Length = length;
        }

        public string Name { get; }

        public float Length { get; }

        public InterpolationMode InterpolationMode { get; set; } = InterpolationMode.Linear;

        public NumericAnimationTrack CreateNumericTrack(ushort handle, AnimableValue animable)
        {
            var track = new NumericAnimationTrack(handle, animable);
            _tracks.Add(track);
            return track;
        }

        public NodeAnimationTrack CreateNodeTrack(ushort handle, Node node)
        {
            var track = new NodeAnimationTrack(handle, node);
            _tracks.Add(track);
            return track;
        }

        public void Apply(float time) => _tracks.ForEach(track => track.Apply(time));
    }

    public class AnimationState
    {
        private readonly Animation _animation;
        private float _time;

        public AnimationState(Animation animation)
        {
            _animation = animation;
        }

        public string Name => _animation.Name;

        public float Length => _animation.Length;

        public bool Loop { get; set; } = true;

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Kept within the length (wrapped when looping); an enabled state applies its animation at the new time.
        /// </summary>
        public float Time
        {
            get => _time;
            set
            {
                _time = Loop && Length > 0 ? ((value % Length) + Length) % Length : System.Math.Max(0, System.Math.Min(Length, value));
                if (IsEnabled)
                    _animation.Apply(_time);
            }
        }

        public void AddTime(float offset) => Time = _time + offset;
    }
}
