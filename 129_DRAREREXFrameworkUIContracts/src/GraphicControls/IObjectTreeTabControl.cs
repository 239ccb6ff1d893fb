/*
 * Tab widget that reports the chosen ViewType through ViewSelected and lets callers show or hide
 * the tab for a given view.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IObjectTreeTabControl : IWidget
	{
		event DataEventHandler<ViewType> ViewSelected;

		void SetTabVisibility(ViewType view, bool visible);
	}
}
