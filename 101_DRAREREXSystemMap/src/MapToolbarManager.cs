namespace DRAREREX.System.Map
{
    using global::System;
    using BusinessLayer.Contracts.Map;
    using Contracts;
    using Framework.BaseUtils;
    using Framework.UI.Contracts.GraphicControls.MapToolbar;
    using Framework.UI.Layouts.Springs;
    using Framework.UI.Utility;
    using Framework.UI.Utility.ValueChangeAnimation;

    /// <summary>
    /// Shows and hides the map toolbar below the main window's pane by its top spring (0 leaves the toolbar just under
    /// the pane, minus its height shows it), at once or animated over MapToolbarAppearanceAnimationTime, and tells
    /// whether the maps have changes not saved.
    /// </summary>
    public class MapToolbarManager : IMapToolbarManager
    {
        private readonly ConstantSpring _northEdgeSpring;
        private readonly IMapManager _mapManager;
        private ValueChangeAnimationInt _animation;

        public MapToolbarManager(IMapToolbar mapToolbar, ConstantSpring northEdgeSpring, IMapManager mapManager)
        {
            MapToolbar = Guard.ArgumentNotNull(mapToolbar, nameof(mapToolbar));
            _northEdgeSpring = Guard.ArgumentNotNull(northEdgeSpring, nameof(northEdgeSpring));
            _mapManager = Guard.ArgumentNotNull(mapManager, nameof(mapManager));
            MapToolbar.PrepareSceneExecuted += mapToolbar_PrepareSceneExecuted;
        }

        public IMapToolbar MapToolbar { get; }

        public int MapToolbarAppearanceAnimationTime { get; set; }

        public void ShowAnimated() => animateTo(-MapToolbar.Height);

        public void ShowImmediately() => setOffset(-MapToolbar.Height);

        public void HideAnimated() => animateTo(0);

        public void HideImmediately() => setOffset(0);

        /// <summary>
        /// True while the map collection has nothing changed and nothing invalid.
        /// </summary>
        public bool CheckForUnsavedChangesAndErrors() => _mapManager.MapCollection.EditingStatus.Equals(EditingStatus.Unchanged);

        private void animateTo(int offset)
        {
            _animation = ValueChangeAnimation<int>.Create<ValueChangeAnimationInt>(_northEdgeSpring.GetValue(), offset, MapToolbarAppearanceAnimationTime);
            MapToolbar.IsAnimationActive = true;
            MapToolbar.Invalidate();
        }

        private void setOffset(int offset)
        {
            _animation?.Stop();
            _animation = null;
            MapToolbar.IsAnimationActive = false;
            applyOffset(offset);
        }

        private void applyOffset(int offset)
        {
            _northEdgeSpring.SetPreferredValue(offset);
            MapToolbar.Parent?.InvalidateLayout();
        }

        private void mapToolbar_PrepareSceneExecuted(object sender, EventArgs e)
        {
            if (_animation == null)
                return;
            if (_animation.ProcessNextStep())
                applyOffset(_animation.CurrentValue);
            if (_animation.IsFinished)
            {
                _animation = null;
                MapToolbar.IsAnimationActive = false;
            }
        }

        public void Dispose()
        {
            MapToolbar.PrepareSceneExecuted -= mapToolbar_PrepareSceneExecuted;
            _animation?.Stop();
            _animation = null;
        }
    }
}
