using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel
{
	/// <summary>
	/// Represents container for content that could be collapsed/expanded.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set "CollapsiblePanelPattern" pattern.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>) 
	/// </summary>
    public interface ICollapsiblePanel : IWidget, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
        /// <summary>
        /// Gets or sets header label caption.
        /// </summary>
		string Caption { get; set; }
        /// <summary>
        /// Gets or sets height of the content panel when expanded.
        /// </summary>
		int ContentPanelExpandedHeight { get; set; }
        /// <summary>
        /// Gets or sets <see cref="IParentWidget"/> that represent panel body.
        /// </summary>
        IWidget ContentPanel { get; set; }
		/// <summary>
		/// Gets or sets value indicating whether <see cref="ICollapsiblePanel"/> is collapsed or not.
		/// </summary>
		bool IsCollapsed { get; set; }

		/// <summary>
		/// Occurs on <see cref="IsCollapsed"/> property is changed.
		/// </summary>
		event EventHandler CollapsedChanged;

		///<summary>
		/// Gets expanded <see cref="ICollapsiblePanel"/> Height.
		/// </summary>
		int ExpandedHeight { get; }

		///<summary>
		/// Gets height of <see cref="ILabel"/>  that represent <see cref="ICollapsiblePanel"/> Caption.
		/// </summary>
		int CaptionHeight { get; }
	}
}
