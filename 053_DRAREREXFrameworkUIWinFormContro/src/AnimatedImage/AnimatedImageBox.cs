using System.Collections.Generic;

namespace DRAREREX.Framework.UI.WinFormControls.AnimatedImage
{
    /// <summary>
    /// Box that shows an animation (the wait image of the log-in windows): the theme fills FolderName
    /// for its SkinId, the resources of that folder are the frames, and each ProcessAnimation call
    /// (from the owner's timer) shows the next frame unless Stop is set. The owner sets SkinId and
    /// calls ApplySkin itself. Made with a SkinId (the discovered-device views), it takes its skin when
    /// it gets a parent, and unless looped it plays once and then sets Stop.
    /// </summary>
    public class AnimatedImageBox : ThemeableUserControl
    {
        private IList<string> _frames = new List<string>();
        private int _frameIndex;
        private readonly bool _loop = true;

        public AnimatedImageBox()
        {
        }

        public AnimatedImageBox(string skinId, bool loop)
            : base(skinId)
        {
            _loop = loop;
        }

        public new string SkinId
        {
            get => base.SkinId;
            set => base.SkinId = value;
        }

        public string FolderName { get; set; }

        public bool Stop { get; set; }

        public void ProcessAnimation()
        {
            if (Stop || !Visible || _frames.Count == 0)
            {
                return;
            }

            _frameIndex = (_frameIndex + 1) % _frames.Count;
            BackgroundImage = ResourceManager.GetResource(_frames[_frameIndex]);
            if (!_loop && _frameIndex == _frames.Count - 1)
            {
                Stop = true;
            }
        }

        /// <summary>
        /// Starts the animation again from its first frame.
        /// </summary>
        public void ResetAnimation()
        {
            Stop = false;
            _frameIndex = 0;
            if (_frames.Count > 0)
            {
                BackgroundImage = ResourceManager.GetResource(_frames[0]);
            }
        }

        protected override void OnSkinApplied()
        {
            if (FolderName == null)
            {
                return;
            }

            _frames = new List<string>(ResourceManager.GetListOfComponentResources(FolderName));
            _frameIndex = 0;
            if (_frames.Count > 0)
            {
                BackgroundImage = ResourceManager.GetResource(_frames[0]);
            }
        }

        protected override void ApplySkinOnParentChange()
        {
            if (!string.IsNullOrEmpty(SkinId))
            {
                ApplySkin();
            }
        }
    }
}
