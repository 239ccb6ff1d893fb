/*
 * Animates a frame sequence by cycling a list of resource keys through the inherited Image
 * property. When the skin is applied, the keys listed under FolderName become the frame collection
 * and the first frame is shown. After that, each scene preparation advances to the next key while
 * the control is visible and at least 50 ms have passed on the stopwatch. Visibility changes
 * switch animation on or off unless IsAnimationDisabled is set, and each switch restarts the
 * enumerator.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.Utility.Dependency;

namespace DRAREREX.Framework.UI.GraphicControls.ImageBox
{
    /// <summary>
    /// Image box for animated images
    /// </summary>
    public sealed class AnimatedImageBox : ImageBox
    {
        /// <summary>
        /// Minimum gap between frame changes in milliseconds; frames only change during scene
        /// preparation, so the real rate also depends on how often ProcessPrepareScene runs.
        /// </summary>
        private const int ANIMATION_TIME = 50; //ms
        /// <summary>
        /// Null until a skin with FolderName set has been applied, which is why the animation
        /// setter uses a null-conditional call.
        /// </summary>
        private IEnumerator<string> _bitmapEnumerator;
        private IList<string> _imageCollection = new List<string>();
        /// <summary>
        /// Started at construction and restarted on every frame change, so it measures time since
        /// the last frame.
        /// </summary>
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="skinId">Identifier of the skin</param>
        /// <param name="renderer">Renderer</param>
        /// <param name="layerFactory">Layer factory</param>
        [GraphicControlConstructor("{2E2E4136-7CF8-4EA1-AC31-83C005EF4DB6}")]
        public AnimatedImageBox([NotNull][GraphicControlResource] string skinId, [NotNull][GraphicControlDependency] IImageBoxRenderer renderer, [NotNull] IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            ImageLayout = Contracts.LayoutManager.ImageLayoutType.Stretch;
            IsEnabled = false;
        }

        /// <summary>
        /// If true animation will be disabled when widget become invisible
        /// </summary>
        public bool IsAnimationDisabled { get; set; }

        public string FolderName { get; set; }

        public override bool IsAnimationActive
        {
            get => base.IsAnimationActive;
            set
            {
                // The guard keeps a repeated assignment of the same value from restarting the
                // frame sequence.
                if (IsAnimationActive == value) return;

                _bitmapEnumerator?.Reset();
                base.IsAnimationActive = value;
            }
        }

        protected override void OnVisibleChanged()
        {
            //Animation is always active (if not disabled) until the user controls animation.
            //This behavior is useful when the user wants to simultaneously animate more than one image.
            if (!IsAnimationDisabled) IsAnimationActive = IsVisible;

            base.OnVisibleChanged();
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override void OnSkinApplied()
        {
            if (FolderName != null)
            {
                // Keys are copied into a new list, which then becomes both the frame collection
                // and the source of the enumerator.
                var resList = new List<string>(ResourceManager.GetListOfComponentResources(FolderName));
                getImageEnumerator(resList);
                if (_imageCollection.Count > 0)
                {
                    // The first frame is shown at once, and layout is invalidated because no
                    // earlier frame size exists to compare with.
                    Image = _bitmapEnumerator.GetNextByCycle();
                    invalidate(true);
                }
            }

            base.OnSkinApplied();
        }

        /// <summary>
        /// <inheritdoc>ProcessPrepareScene</inheritdoc>
        /// </summary>
        protected override void ProcessPrepareScene()
        {
            // Example: with a 50 ms limit and scenes prepared every 16 ms, the check passes at
            // about 64 ms, so roughly every fourth call changes the frame.
            if (IsVisible && (_imageCollection.Count > 0))
                if (_stopwatch.Elapsed.TotalMilliseconds >= ANIMATION_TIME)
                {
                    // Timing restarts from now, so the 14 ms overrun in that example is dropped
                    // rather than carried over.
                    _stopwatch.Reset();
                    _stopwatch.Start();
                    var oldImage = Image;
                    Image = _bitmapEnumerator.GetNextByCycle();
                    // Layout is invalidated only when there was no previous frame or the sizes
                    // differ, so equal-sized frames cost only a redraw.
                    invalidate(oldImage == null || ResourceManager.GetResourceSize(oldImage) != ResourceManager.GetResourceSize(Image));
                }

            base.ProcessPrepareScene();
        }

        private void invalidate(bool invalidateLayout)
        {
            if (invalidateLayout)
                InvalidateLayout();

            Invalidate();
        }


        private void getImageEnumerator([NotNull] IList<string> bitmaps)
        {
            // Collection and enumerator are replaced together, so the enumerator always walks the
            // same list whose count ProcessPrepareScene checks.
            _imageCollection = bitmaps.ArgumentNotNullOrEmpty(nameof(bitmaps));
            _bitmapEnumerator = bitmaps.GetEnumerator();
        }
    }
}
