/*
 * A tree item description that also carries the object tree view it belongs to, assigned by
 * whoever builds it.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
	public class ComponentTreeItemDescription : TreeItemDescription
	{
		public IObjectTreeView Owner { get; set; }
	}
}
