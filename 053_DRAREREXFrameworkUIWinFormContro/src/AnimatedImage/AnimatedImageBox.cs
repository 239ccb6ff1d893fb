using System.Collections.Generic;

namespace DRAREREX.Framework.UI.WinFormControls.AnimatedImage
{
    /// <summary>
    /// Box that shows an animation (the wait image of the log-in windows): the theme fills FolderName
    /// for its SkinId, the resources of that folder are the frames, and each ProcessAnimation call
    /// (from the owner's timer) shows the next frame unless Stop is set. The owner sets SkinId and
    /// calls ApplySkin itself.
    /// </summary>
    public class AnimatedImageBox : ThemeableUserControl
    {
        private IList<string> _frames = new List<string>();
        private int _frameIndex;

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
        }
    }
}
