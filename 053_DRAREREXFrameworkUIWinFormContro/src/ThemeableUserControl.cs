using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// User control that takes its look from the current theme: the theme manager fills the
    /// control's properties for its SkinId once, when the control first gets a parent (or when
    /// ApplySkin is called first), and OnSkinApplied then lets the control use them.
    /// </summary>
    public class ThemeableUserControl : UserControl, IThemeable
    {
        private IThemeManager _themeManager;
        private IResourceManager _resourceManager;
        private IWinFormControlAppearanceSetter _winFormControlAppearanceSetter;

        public ThemeableUserControl()
            : this(string.Empty)
        {
        }

        public ThemeableUserControl(string skinId)
        {
            SkinId = skinId ?? string.Empty;
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        public string SkinId { get; protected set; }

        protected bool WasSkinApplied { get; private set; }

        protected IThemeManager ThemeManager => _themeManager ?? (_themeManager = ServiceLocator.GetInstance<IThemeManager>());

        protected IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ServiceLocator.GetInstance<IResourceManager>());

        protected IWinFormControlAppearanceSetter WinFormControlAppearanceSetter =>
            _winFormControlAppearanceSetter ?? (_winFormControlAppearanceSetter = ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>());

        /// <summary>
        /// Applies the theme at most once; later calls do nothing.
        /// </summary>
        public void ApplySkin()
        {
            if (WasSkinApplied)
            {
                return;
            }
            ThemeManager.Apply(this);
            WasSkinApplied = true;
            OnSkinApplied();
        }

        protected virtual void OnSkinApplied()
        {
        }

        /// <summary>
        /// Called when the control gets a parent; a control whose owner applies the skin itself
        /// overrides this with nothing.
        /// </summary>
        protected virtual void ApplySkinOnParentChange()
        {
            ApplySkin();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                ApplySkinOnParentChange();
            }
        }
    }
}
