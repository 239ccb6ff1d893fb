/*
 * Reports a GraphicControl to UI Automation with its SkinId as automation id when non-empty, a
 * rectangle in screen terms, and presence only while visible with non-zero width and height.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class GraphicControl_UIAProvider : BaseLayoutableControl_UIAProvider
    {
        public GraphicControl_UIAProvider(GraphicControl control)
            : base(control)
        {
        }

        protected GraphicControl Control
        {
            get { return _control as GraphicControl; }
        }

        protected override string GetAutomationId()
        {
            return Control.SkinId != null && Control.SkinId != string.Empty ? Control.SkinId : base.GetAutomationId();
        }

        public override Rectangle BoundAbs
        {
            get
            {
                // Size comes from Bounds; the location is the client origin mapped into root
                // coordinates, then shifted by the root window's absolute position, e.g. origin
                // (10, 20) in the root and root at (300, 200) give (310, 220).
                Rectangle b = Control.Bounds;
                b.Location = Control.ClientPointToRoot(new Point(0, 0));
                b.Offset(RootNativeWinBoundAbs.Location);
                return b;
            }
        }

        public override bool IsControlSutableToBePresented
        {
            get
            {
                if (Control == null) {
                    throw new global::System.NullReferenceException(string.Format("[UIA] {0}.Control == null", this));
                }
                return Control.IsVisible && Control.Bounds.Size.Width != 0 && Control.Bounds.Size.Height != 0;
            }
        }
    }
}
