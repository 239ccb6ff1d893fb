using System;
using System.Linq;
using Norvivio.Bl.Watermarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;

namespace DRAREREX.BusinessLayer.Utility.Watermarks
{
    /// <summary>
    /// Builds resolved <see cref="WatermarkRenderParams"/> with documented defaults applied
    /// (e.g. Opacity = 0.2 when unset, RotateAngleDeg = -30 when unset) and exposes change-detection
    /// predicates that tell whether textures or drawing are affected.
    /// </summary>
    public static class WatermarkRenderParamsHelper
    {
        /// <summary>
        /// Applied by Resolve when Opacity is 0 or below.
        /// </summary>
        public const float DEFAULT_OPACITY = 0.2f;
        /// <summary>
        /// Applied by Resolve when RotateAngleDeg is exactly 0, so an explicit 0° angle cannot be
        /// kept.
        /// </summary>
        public const float DEFAULT_ROTATE_ANGLE_DEG = -30f;

        /// <summary>
        /// Tolerance for float comparisons of the draw-only values in AffectsDraw.
        /// </summary>
        private const float FLOAT_EPSILON = 0.0001f;

        /// <summary>
        /// Resolves <paramref name="presetId"/> against <paramref name="settings"/> and returns the preset's
        /// full resolved parameters (with documented defaults applied). Returns <c>null</c> when the preset
        /// is not registered so callers can fall back to their own defaults.
        /// </summary>
        public static WatermarkRenderParams TryGetPresetRenderParams(IWatermarkPresetSettings settings, string presetId)
        {
            if (settings == null || string.IsNullOrEmpty(presetId))
                return null;
            // The first preset with a matching id wins. A missing list or id passes null into
            // Resolve, which returns null.
            var preset = settings.AvailableWatermarkPresets?.FirstOrDefault(p => p.Id == presetId);
            return Resolve(preset?.Params);
        }

        /// <summary>
        /// Returns a copy of <paramref name="source"/> with documented defaults applied for properties
        /// that were not explicitly assigned (Opacity &lt;= 0, RotateAngleDeg == 0). Returns <c>null</c>
        /// for <c>null</c> input.
        /// </summary>
        public static WatermarkRenderParams Resolve(WatermarkRenderParams source)
        {
            if (source == null)
                return null;

            // Works on a clone so the caller's object is never modified.
            var result = source.Clone();

            // 0 or below becomes 0.2. Values above 1 are capped, for example 1.5 becomes 1, and
            // 0.5 stays 0.5.
            result.Opacity = result.Opacity <= 0f
                ? DEFAULT_OPACITY
                : Math.Max(0f, Math.Min(1f, result.Opacity));

            if (result.RotateAngleDeg == 0f)
                result.RotateAngleDeg = DEFAULT_ROTATE_ANGLE_DEG;

            return result;
        }

        /// <summary>
        /// Returns <c>true</c> if the difference between <paramref name="previous"/> and <paramref name="next"/>
        /// requires regenerating the rasterized watermark texture atlas (text height and gaps).
        /// </summary>
        public static bool AffectsTextures(WatermarkRenderParams previous, WatermarkRenderParams next)
        {
            // Same instance, including both null, means no change. Exactly one null counts as a
            // change.
            if (ReferenceEquals(previous, next))
                return false;
            if (previous == null || next == null)
                return true;

            // Pixel sizes are compared exactly. Any difference rebuilds the textures.
            return previous.TextHeightPx != next.TextHeightPx
                || previous.VerticalGapPx != next.VerticalGapPx
                || previous.HorizontalGapPx != next.HorizontalGapPx;
        }

        /// <summary>
        /// Returns <c>true</c> if the difference between the two parameter sets affects either texture
        /// atlases (see <see cref="AffectsTextures"/>) or draw-only parameters (currently Opacity and
        /// RotateAngleDeg).
        /// </summary>
        public static bool AffectsDraw(WatermarkRenderParams previous, WatermarkRenderParams next)
        {
            if (ReferenceEquals(previous, next))
                return false;
            if (previous == null || next == null)
                return true;

            return AffectsTextures(previous, next)
                || !nearlyEqual(previous.Opacity, next.Opacity)
                || !nearlyEqual(previous.RotateAngleDeg, next.RotateAngleDeg);
        }

        private static bool nearlyEqual(float a, float b)
        {
            return Math.Abs(a - b) < FLOAT_EPSILON;
        }
    }
}
