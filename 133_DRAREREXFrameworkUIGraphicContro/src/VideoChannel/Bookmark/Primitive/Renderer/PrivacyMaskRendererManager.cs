/*
 * Hands out one shared privacy mask renderer and creates it lazily for the mask type reported by
 * SecurityPermissionChecker. Each GetRenderer call checks the type again, and a change disposes
 * the old renderer and builds a new one. The renderer is built on either a video frame or a
 * texture holder, whichever the chosen constructor supplied.
 */
using static Norvivio.Bl.Settings.GDPRSettings.Types;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer 
{
    public class PrivacyMaskRendererManager: IPrivacyMaskRendererManager, IDisposable
    {
        private readonly IVideoFrame _videoFrame;
        private readonly ITextureHolder _textureHolder;
        private IPrivacyMaskRenderer _privacyMaskRenderer;
        /// <summary>
        /// The type the current renderer was built with. It is compared on each call to detect a
        /// change in permissions.
        /// </summary>
        private EPrivacyMaskType _currentMaskType;

        /// <summary>
        /// CTOR for video mode
        /// </summary>
        public PrivacyMaskRendererManager(IVideoFrame videoFrame)
        {
            _videoFrame = Guard.ArgumentNotNull(videoFrame, "videoFrame");
        }

        /// <summary>
        /// CTOR for map mode
        /// </summary>
        public PrivacyMaskRendererManager(ITextureHolder textureHolder)
        {
            _textureHolder = Guard.ArgumentNotNull(textureHolder, "textureHolder");
        }

        public IPrivacyMaskRenderer GetRenderer()
        {
            var maskType = SecurityPermissionChecker.GetPrivacyMaskType();
            // A renderer is rebuilt on first use or when the mask type differs; otherwise the
            // cached instance is returned unchanged.
            if(_privacyMaskRenderer == null || _currentMaskType != maskType)
            {
                _privacyMaskRenderer?.Dispose();
                _currentMaskType = maskType;
                _privacyMaskRenderer = createRenderer(maskType);
            }
            return _privacyMaskRenderer;
        }

        private IPrivacyMaskRenderer createRenderer(EPrivacyMaskType maskType)
        {
            if (_videoFrame != null)
                return new PrivacyMaskRenderer(_videoFrame, maskType);
            if (_textureHolder != null)
                return new PrivacyMaskRenderer(_textureHolder, maskType);
            // Reached only when neither constructor argument was set.
            throw new InvalidOperationException("Both video frame and texture holder are null");
        }

        public void Dispose()
        {
            // Only the cached renderer is disposed; the frame and texture holder are left to their
            // owners.
            _privacyMaskRenderer?.Dispose();
        }
    }
}
