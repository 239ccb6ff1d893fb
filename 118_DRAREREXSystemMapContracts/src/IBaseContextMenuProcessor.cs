/*
 * Shared contract for context menu processors: their menu and an edit-mode flag.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Framework.UI.Contracts.GraphicControls.ContextMenu;

	public interface IBaseContextMenuProcessor
	{
		IContextMenu Menu { get; set; }

		bool IsEditMode { get; set; }
	}
}
