/*
 * Drop-down property editor that offers the business layer's folders as selectable groups. The
 * constructor takes the folder cache from the service locator once, and each time the drop-down is
 * filled, FillTreeWithData rebuilds the selector with one node per folder in the cache.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.BusinessLayer.Contracts.Folder;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.Utility.DependencyInjector;
	public class GroupSelectorEditor : ObjectSelectorEditor
	{
		private readonly DynamicData.SourceCache<IFolder, string> _folders;
		
		public GroupSelectorEditor() 
		{
			// The provider is resolved at construction, so it must already be registered with the
			// service locator when the editor is created.
			var businessLayerProvider = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IBusinessLayerProvider>(), "BusinessLayerProvider");
			_folders = businessLayerProvider.Folders;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		
		protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
		{
			// The selector is cleared first, so reopening the drop-down does not duplicate nodes.
			selector.Clear();
			foreach (IFolder folder in _folders.Items)
			{
				// Each node shows the group's name and carries the group's folder as the value
				// that is chosen.
				selector.AddNode(folder.Name, folder, null);
			}
		}		
	}
}
