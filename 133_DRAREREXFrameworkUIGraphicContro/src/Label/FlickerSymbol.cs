/*
 * Label that repeatedly shows and hides a fixed one-character symbol while its animation is
 * active. Activating the animation sets the symbol text. Each time the scene is prepared, the
 * visibility is toggled once at least a second has passed since the last toggle. Deactivating the
 * animation hides the label, and the shared _isVisible flag keeps the toggle state in step with
 * IsVisible.
 */
using System;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.Label
{
    public class FlickerSymbol : GraphicControls.Label.Label
    {
        #region Constraints

        /// <summary>
        /// Minimum time between two visibility toggles, so the symbol stays shown for about a
        /// second and then hidden for about a second.
        /// </summary>
        private const int FLICKER_FREQUENCY_IN_MILLISECONDS = 1000;
        public const string SKIN_ID = "{0D0B1E39-535E-4C72-BC7B-AE5E4ACA8BE6}";
        private const string FLICKER_SYMBOL = "R";

        #endregion Constraints

        #region Private Fields

        /// <summary>
        /// Starts at DateTime's default value, so the first scene preparation always toggles.
        /// Because _isVisible starts as true, that first toggle hides the symbol.
        /// </summary>
        private DateTime _lastFlickerTime;
        /// <summary>
        /// Mirror of IsVisible that ProcessPrepareScene flips; it is assigned together with
        /// IsVisible so the two cannot drift apart.
        /// </summary>
        private bool _isVisible = true;

        #endregion

        #region Constructor
		
        public FlickerSymbol(string skinId, ILabelRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
        }
		
        #endregion

        #region Parameters

        public override bool IsAnimationActive
        {
            get => base.IsAnimationActive;
            set
            {
                base.IsAnimationActive = value;

                if (!value)
                {
                    // Hides the symbol and resets the mirror, so the next toggle after
                    // reactivation makes it visible.
                    IsVisible = _isVisible = false;
                    return;
                }
                // The text is set only on activation; the base setter has already run by this
                // point.
                Text = FLICKER_SYMBOL;
            }
        }

        #endregion Parameters

        #region Methods

        protected override void ProcessPrepareScene()
        {
            var currentTime = DateTime.Now;
            var timeSpan = currentTime - _lastFlickerTime;
            // Example: if the last toggle happened at 10:00:00.200 and this call runs at
            // 10:00:01.250, then 1050 ms ≥ 1000, so the state flips and the timestamp moves to
            // 10:00:01.250.
            if (timeSpan.TotalMilliseconds >= FLICKER_FREQUENCY_IN_MILLISECONDS)
            {
                _lastFlickerTime = currentTime;
                IsVisible = _isVisible = !_isVisible;
            }
        }

        #endregion Methods
    }
}
