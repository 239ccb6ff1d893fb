/*
 * No-op tooltip processor, shared through the single Instance because the constructor is private.
 * BaseRootPane uses it when no processor is supplied. Every method does nothing, and IsEnabled is
 * only stored.
 */
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class EmptyTooltipProcessor : IToolTipProcessor
    {
        public static EmptyTooltipProcessor Instance { get; } = new EmptyTooltipProcessor();

        private EmptyTooltipProcessor()
        {
        }

        public void ProcessMouseMove(IMouseSupport sender, MouseEventArgs e)
        {

        }

        public void ProcessMouseDown(IMouseSupport sender, MouseEventArgs e)
        {

        }

        public void ProcessMouseUp(IMouseSupport sender, MouseEventArgs e)
        {

        }

        public void SetRootPane(IBaseRootPane rootPane)
        {
        }

        #region IToolTipProcessor

        public bool IsEnabled { get; set; }

        public void ForceShow(IGraphicControl rootControl)
        {
            
        }

        #endregion

        public void Dispose()
        {
        }
    }
}
