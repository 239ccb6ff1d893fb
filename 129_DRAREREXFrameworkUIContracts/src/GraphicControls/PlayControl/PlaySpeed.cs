using System;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using ArgumentException = System.ArgumentException;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    /// <summary>
    /// Additional information about the speed of the play control.
    /// </summary>
    [Serializable]
    public struct PlaySpeed
    {
        /// <summary>
        /// The ratio is multiplier over divider, e.g. (1, 2) is half speed and (-4, 1) is four
        /// times backwards. default(PlaySpeed) skips the constructor and leaves the divider at
        /// zero, so its VelocityRatio is NaN.
        /// </summary>
        private int _velocityMultiplier;
        /// <summary>
        /// int times uint is evaluated as long, so the sign checks cannot overflow. With a non-zero
        /// divider the sign follows the multiplier.
        /// </summary>
        private uint _velocityDivider;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="velocityMul">The velocity multiplier.</param>
        /// <param name="velocityDiv">The velocity divider.</param>
        public PlaySpeed(int velocityMul, uint velocityDiv = 1) 
            : this()
        {
            // Checked before any field is set, so a rejected call leaves nothing half-built.
            if (velocityDiv == 0)
                Guard.ThrowValueNotSupported(velocityDiv, nameof(velocityDiv), $"The {nameof(velocityDiv)} value should not be zero.");

            _velocityMultiplier = velocityMul;
            _velocityDivider = velocityDiv;
            // A zero multiplier starts paused. ToPlay and GetPlaySpeed override this afterwards
            // through their initializer.
            IsPause = _velocityMultiplier == 0;
        }

        /// <summary>
        /// Stores the speed of the recording along with the information about whether it is on pause or playing by clicking the Play button
        /// </summary>
        /// <param name="playSpeed">The value of speed.</param>
        /// <param name="invert">Determines whether to invert the speed or not.</param>
        public void To(PlaySpeed playSpeed, bool invert = false) 
        {
            // This mutates the struct in place, so calling it on a copy, such as a property result
            // or readonly field, has no lasting effect.
            // A zero speed has no inverse and is copied as it is.
            if (invert && playSpeed._velocityMultiplier != 0)
            {
                _velocityMultiplier = (int)((playSpeed.IsPositive ? playSpeed._velocityDivider : uint.MaxValue * playSpeed._velocityDivider));
                _velocityDivider = (uint)(playSpeed._velocityMultiplier * (playSpeed.IsPositive ? 1 : -1));
            }
            else
            {
                // Copies only the speed; this instance keeps its own IsPause.
                _velocityMultiplier = playSpeed._velocityMultiplier;
                _velocityDivider = playSpeed._velocityDivider;
            }
        }       

        /// <summary>
        /// Reverses the playback state.
        /// </summary>
        public void SwitchPause()
        {
            // Flips only the flag; the speed values stay as they are.
            IsPause = !IsPause;
        }

        /// <summary>
        /// Playback speed relative to normal speed.
        /// </summary>
        public double VelocityRatio { get { return (double)_velocityMultiplier / _velocityDivider; } }

        /// <summary>
        /// Gets value indicating whether this instance is positive.
        /// </summary>
        public bool IsPositive  => Math.Sign(_velocityMultiplier * _velocityDivider) > 0;

        /// <summary>
        /// Gets value indicating whether this instance is positive or zero.
        /// </summary>
        public bool IsPositiveOrZero => Math.Sign(_velocityMultiplier * _velocityDivider) >= 0;

        /// <summary>
        /// Gets value indicating whether this instance is negative.
        /// </summary>
        public bool IsNegative => !IsPositiveOrZero;

        /// <summary>
        /// Sets whether the playback must be paused.
        /// Returns true when equals 0.
        /// </summary>
        public bool IsPause { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return $"[{nameof(PlaySpeed)}]: {nameof(VelocityMultiplier)} - {_velocityMultiplier}, {nameof(VelocityDivider)} - {_velocityDivider}, {nameof(IsPause)} - {IsPause}";
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (!(obj is PlaySpeed)) return false;

            return this == (PlaySpeed) obj;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="another">Another playback speed value.</param>
        /// <returns>true if both instaces are identical, otherwise false.</returns>
        public static bool operator ==(PlaySpeed current, PlaySpeed another)
        {
            // Equality and the hash cover only multiplier and divider. A paused and a playing copy
            // of one speed are equal, while (2, 2) and (1, 1) are not, despite the same ratio.
            return current._velocityMultiplier == another._velocityMultiplier &&
                current._velocityDivider == another._velocityDivider;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="another">Another playback speed value.</param>
        /// <returns>true if the instaces are not identical, otherwise false.</returns>
        public static bool operator !=(PlaySpeed current, PlaySpeed another)
        {
            return !(current == another);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode() => HashCodeUtility.Hash(HashCodeUtility.Hash(23, _velocityMultiplier), _velocityDivider);
        
        /// <summary>
        /// Returns a copy of the PlaySpeed structure but with the playback paused.
        /// </summary>
        /// <returns>The PlaySpeed structure with recalculated speed and pause state.</returns>
        public PlaySpeed ToPause() => GetPlaySpeed(true);

        /// <summary>
        /// Returns a copy of the PlaySpeed structure but with the playback not paused.
        /// </summary>
        /// <returns>The PlaySpeed structure with recalculated speed and pause state.</returns>
        public PlaySpeed ToPlay() => new PlaySpeed(_velocityMultiplier, _velocityDivider) { IsPause = false };


        /// <summary>
        /// Returns a copy of the PlaySpeed structure but with the given pause state.
        /// </summary>
        /// <param name="isPause">The pause state.</param>
        /// <returns>The PlaySpeed structure with recalculated speed and pause state.</returns>
        public PlaySpeed GetPlaySpeed(bool isPause) => new PlaySpeed(_velocityMultiplier, _velocityDivider) { IsPause = isPause };

        /// <summary>
        /// The default instance of positive play speed.
        /// </summary>
        public static PlaySpeed DefaultPositivePlaySpeed => new PlaySpeed(1, 1);

        /// <summary>
        /// Gets the velocity multiplier.
        /// </summary>
        /// <value>The velocity multiplier.</value>
        public int VelocityMultiplier => _velocityMultiplier;

        /// <summary>
        /// Gets the velocity divider.
        /// </summary>
        /// <value>The velocity divider.</value>
        public uint VelocityDivider => _velocityDivider;
    }
}
