/*
 * Menu slider widget contract that shows text with an optional back button and an optional submenu
 * indicator, each of which raises its own click event. Font parameters, a write-only left text
 * margin and the indicator's east inset control its appearance, and BackButtonWidth reports the
 * width of the back button.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
	public interface IMenuSlider : IWidget
	{
		event EventHandler BackButtonClicked;
        event EventHandler SubMenuIndicatorClicked;
		bool IsBackButtonVisible { get;set; }
        bool IsSubMenuIndicatorVisible { get; set; }
        bool IsSubMenuArrowVisible { get; set; }
		int LeftTextMargin { set; }
        int SubMenuIndicatorEastInset { get; set; }
		int BackButtonWidth { get; }
		string Text { get; set; }
		void SetFontParams(ThemeColoredFont fontParams);
	}
}
