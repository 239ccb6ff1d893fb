/*
 * Chooses which control inside a widget receives focus by default; IFocusManager exposes a
 * settable instance of this policy.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.FocusManagement
{
	public interface IFocusTraversalPolicy
	{
		IGraphicControl GetDefaultControl(IWidget widget);
	}
}
