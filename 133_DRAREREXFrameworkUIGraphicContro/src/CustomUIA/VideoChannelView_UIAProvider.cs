/*
 * Provider for a VideoChannel.VideoChannelView that drops one static property at construction and
 * appends the externally set ControlStateClass to the base help text.
 */
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class VideoChannelView_UIAProvider : GraphicControl_UIAProvider
    {
        public VideoChannelView_UIAProvider(VideoChannel.VideoChannelView widget) : base(widget)
        {
            RemoveStaticProperty(30013);
        }

        public IUIAHelpTextSupport ControlStateClass { get; set; }

        protected override void UseThisPropertiesForHelpText()
        {
            base.UseThisPropertiesForHelpText();
            _helpText.AddValue("ControlStateClass", ControlStateClass, false);
        }
    }
}
