/*
 * Provider for a TabbedToolbar.TopPanel whose help text is the base help text followed by
 * ExtenderClass, when that property has been set from outside.
 */
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class TopPanel_UIAProvider : GraphicControl_UIAProvider
    {
        public TopPanel_UIAProvider(TabbedToolbar.TopPanel widget)
            : base(widget)
        {
        }

        public IUIAHelpTextSupport ExtenderClass { get; set; }

        protected override void UseThisPropertiesForHelpText()
        {
            base.UseThisPropertiesForHelpText();
            if (ExtenderClass != null)
            {
                _helpText.Append(ExtenderClass);
            }
        }
    }
}
