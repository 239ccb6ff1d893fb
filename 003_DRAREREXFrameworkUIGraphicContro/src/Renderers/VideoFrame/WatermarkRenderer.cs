/*
 * Process-wide watermark renderer that takes its layout from the active watermark preset of the
 * main security policy. Each Draw first tries to subscribe to policy changes, which succeeds once
 * the business layer and its policy are available. Each change stores the preset's parameters and
 * clears the texture cache when they differ. Until a policy arrives, the parameters are null and
 * the base draws the legacy layout.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;
using Norvivio.Bl.Watermarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility.Watermarks;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public sealed class WatermarkRenderer : BaseWatermarkRenderer
    {
        private static readonly object _syncRoot = new object();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private static WatermarkRenderer _instance;

        private string _activePresetId = string.Empty;
        private WatermarkRenderParams _renderParams;

        private WatermarkRenderer()
        {
        }

        public static WatermarkRenderer Instance
        {
            // Double-checked creation: the unlocked read serves the common case, and the lock
            // ensures that only one instance is created.
            get
            {
                if (_instance != null)
                    return _instance;

                lock (_syncRoot)
                {
                    return _instance ?? (_instance = new WatermarkRenderer());
                }
            }
        }

        public override void Draw(Rectangle drawingArea, string text)
        {
            ensureSubscribed();
            Draw(drawingArea, text, _renderParams);
        }

        /// <summary>
        /// Returns quietly while no security manager or policy is available, so later draws try
        /// again. Under the lock, a non-empty cleanup set shows that the subscription already
        /// exists, so it is made at most once.
        /// </summary>
        private void ensureSubscribed()
        {
            ISecurityManager securityManager = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.MainSecurityManager;
            if (securityManager?.SecurityPolicy == null)
                return;

            lock (_syncRoot)
            {
                if (_cleanup.Count > 0)
                    return;

                _cleanup.Add(securityManager.SecurityPolicy.ObserveOnMain().Subscribe(onSecurityPolicyChanged));
            }
        }

        private void onSecurityPolicyChanged(DRAREREX.BusinessLayer.Contracts.Configuration.Settings.ISecurityPolicySettings policy)
        {
            string presetId = policy?.ActiveWatermarkPresetId ?? string.Empty;
            WatermarkRenderParams newParams = WatermarkRenderParamsHelper.TryGetPresetRenderParams(policy, presetId);

            // A preset switch always clears the textures, even when the new preset's parameters
            // match the previous ones.
            if (!string.Equals(_activePresetId, presetId, StringComparison.Ordinal)
                || WatermarkRenderParamsHelper.AffectsTextures(_renderParams, newParams)
                || WatermarkRenderParamsHelper.AffectsDraw(_renderParams, newParams))
            {
                InvalidateTextures();
            }

            _activePresetId = presetId;
            _renderParams = newParams;
        }
    }
}
