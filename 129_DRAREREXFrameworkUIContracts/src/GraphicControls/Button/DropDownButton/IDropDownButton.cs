using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton
{
	/// <summary>
    /// Defines the menu Drop down direction.
    /// </summary>
    public enum MenuDropDirection
    {
        /// <summary>
        /// Up right corner.
        /// </summary>
        UpRightCorner = 0,

        /// <summary>
        /// Down left corner.
        /// </summary>
        DownLeftCorner,

        /// <summary>
        /// Up left corner.
        /// </summary>
        UpLeftCorner,

        /// <summary>
        /// Down right corner.
        /// </summary>
        DownRightCorner,

        // older contract's names, for their callers (133 DropDownButton)
        DownRight = DownRightCorner,
        UpLeft = UpLeftCorner,
        DownLeft = DownLeftCorner,

        // older contract's name, for its callers (133 ArchiveQueryView)
        Left = 4,

        // The combobox menu's names for the same corners (133 ComboboxMenu, Combobox, CriteriaView, CriterionView)
        RightToLeftExpandingDown = DownRightCorner,
        LeftToRightExpandingDown = DownLeftCorner,
        LeftToRightExpandingUp = UpLeftCorner,
        RightToLeftExpandingUp = UpRightCorner,
        DownSide = DownLeftCorner,
        DownAndToTheLeft = DownRightCorner,
        Up = UpLeftCorner,
        // The system menu's name for the menu hanging below the button from its left edge (046 Controllers/SystemMenuController)
        MenuLeftTopLeft = DownRightCorner,
        // The map selector's name for its menu dropped below the button (133 MapSelectorView)
        Down = DownLeftCorner,
    }

	/// <summary>
	/// Presents button with style <see cref="SimpleButtonStyle"/> that allow show/hide <see cref="ContextMenu.ContextMenu"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface IDropDownButton : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Represents menu Dropdown direction.
		/// </summary>
        MenuDropDirection MenuDropDirection { get; set; }

		/// <summary>
		/// Represents drop down menu offset.
		/// </summary>
		Point DropDownOffset { get; set; }

		/// <summary>
		/// Represents drop down menu <see cref="ContextMenu.ContextMenu"/>.
		/// </summary>
		IContextMenu DropDownMenu { get; set; }

		/// <summary>
		/// Shows/hide drop down menu.
		/// </summary>
		void ShowOrHideMenu();

		/// <summary>
		/// Occurs when the menu drop down is preparing to show.
		/// </summary>
		event EventHandler MenuShowing;
	}
}
