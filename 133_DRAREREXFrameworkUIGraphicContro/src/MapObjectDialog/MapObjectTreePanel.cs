/*
 * Shows a searchable tree of a domain's hosts, their IP devices that support device nodes, and the
 * nested device nodes, and reports the chosen device node through SelectionChanged. The
 * constructor builds a scroll panel holding an item tree, and skin application stretches the panel
 * to fill the widget. InitTree waits briefly, then builds the matching item descriptions on a
 * background task through four createTreeItems overloads, one per level. It then swaps them into
 * the tree on the scheduler from the service locator. Each new call cancels the build still in
 * progress, and matching is a case-insensitive substring test on display names.
 */
using System;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Threading.Tasks;
using System.Threading;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.MapObjectDialog
{
	/// <summary>
	/// Tree panel with search string.
	/// </summary>
	public class MapObjectTreePanel : Widget.Widget, IMapObjectTreePanel
	{
		// Fields ==============================================================

		private ScrollPanel _scrollPanel;

		private ItemTree _tree;

		/// <summary>
		/// Replaced on every InitTree call, so a newer search cancels an older one.
		/// </summary>
		private CancellationTokenSource _cancellationToken;

		private readonly IObjectNamingService _namingService;

		// Events ==============================================================

		public event DataEventHandler<IDeviceNode> SelectionChanged;

		// Methods =============================================================

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public MapObjectTreePanel(string skinId, IUIControlsFactory controlsFactory, Contracts.GraphicControls.IGraphicControlRenderer renderer)
			: base(skinId, renderer, controlsFactory.LayerFactory)
		{
			_namingService = ServiceLocator.GetInstance<IObjectNamingService>();
			initializeControls();
		}

		#endregion //Constructors

		/// <summary>
		/// It is called on skin changed.
		/// </summary>
		protected override void OnSkinApplied()
		{
			arrangePanelControls();
			base.OnSkinApplied();
		}

		private void arrangePanelControls()
		{
			SpringLayout layout = Layout as SpringLayout;
			if (layout == null)
				return;

			layout.SetConstraint(Edge.Left, _scrollPanel, 0, Edge.Left, this);
			layout.SetConstraint(Edge.Top, _scrollPanel, 0, Edge.Top, this);
			layout.SetConstraint(Edge.Right, _scrollPanel, 0, Edge.Right, this);
			layout.SetConstraint(Edge.Bottom, _scrollPanel, 0, Edge.Bottom, this);
		}

		#region Layout

		private void initializeControls()
		{
			Layout = new SpringLayout();

			_scrollPanel = new ScrollPanel();
			Controls.Add(_scrollPanel);

			_tree = new ItemTree(false, false, "Button.CheckBox");
			_tree.BackgroundImage = null;
			_scrollPanel.Content = _tree;

			_tree.SelectionChanged += treeSelectionChanged;
		}

		#endregion //Layout

		/// <summary>
		/// It is called when tree selection changed.
		/// </summary>
		private void treeSelectionChanged(object sender, EventArgs eventArgs)
		{
			// Data is null when the sender is not a TreeItem or its data is not a device node, so
			// handlers must accept null.
			var item = sender as TreeItem;
			var data = item != null
						   ? item.Data as IDeviceNode
						   : null;

			CallHelper.Call(SelectionChanged, sender, data);
		}

		public void InitTree(IDomain domain, string filter = "")
		{
			// Cancelling the old source ends its pending wait or loop and cancels its
			// continuation, so a slower older search never overwrites the tree.
			if (_cancellationToken != null)
			{
				_cancellationToken.Cancel();
				_cancellationToken.Dispose();
			}
			_cancellationToken = new CancellationTokenSource();
			var token = _cancellationToken.Token;

			Task.Factory.StartNew(
				() =>
				{
					var result = new ItemDescriptionCollection();
					// A 300 ms pause lets rapid calls collapse into one; if a newer call cancels
					// the token meanwhile, the wait ends early and the empty result is dropped
					// because the continuation shares the token.
					if (token.WaitHandle.WaitOne(300))
						return result;
					// Reassigning the captured variable also hands the lowercased filter to the
					// continuation, which reads the same variable afterwards.
					filter = filter.ToLower();
					// A blank or whitespace-only filter sets forceAdding at the top, so every host
					// and its whole subtree is included.
					return createTreeItems(domain, filter, string.IsNullOrWhiteSpace(filter), token);
				}, _cancellationToken.Token, TaskCreationOptions.None, TaskScheduler.Default)
				.ContinueWith(task =>
				{
					// Runs only when the build ran to completion and its token was not cancelled;
					// old items are cleared before the new set is added.
					_tree.Clear();
					_tree.Add(task.Result);
					foreach (IItem item in _tree)
						setExpandedAndSelectedItems(item, filter);
				}, token, TaskContinuationOptions.OnlyOnRanToCompletion, ServiceLocator.GetInstance<TaskScheduler>());
		}

		private bool setExpandedAndSelectedItems(IItem item, string filter)
		{
			TreeItem treeItem = item as TreeItem;
			if (treeItem == null)
				return false;
			// Count, unlike Any, visits every child, so each subtree gets its expansion set. For
			// filter "cam", host "Srv" over device "Camera1" expands Srv, while Camera1 stays
			// collapsed unless one of its nodes contains "cam".
			treeItem.IsExpanded = item.Items.Count(i => setExpandedAndSelectedItems(i, filter)) > 0;
			return treeItem.IsExpanded || isFilterCompleted(item.Text, filter);
		}


		/// <summary>
		/// A host is kept when its name matches, when forced, or when anything below it is kept;
		/// its children are built first so a non-matching host still shows the path to a matching
		/// descendant.
		/// </summary>
		private ItemDescriptionCollection createTreeItems(IDomain doman, string filter, bool forceAdding, CancellationToken token)
		{
			var items = new ItemDescriptionCollection();
			foreach (IHost host in doman.Hosts)
			{
				bool isHostAdded = isFilterCompleted(host, filter) || forceAdding;
				ItemDescriptionCollection hostItems = createTreeItems(host, filter, isHostAdded, token);
				if (isHostAdded || hostItems.Any())
				{
					TreeItemDescription node = new TreeItemDescription(_namingService.GetDisplayName(host), host, false, false, null);
					items.Add(node);
					node.Items.Add(hostItems);
				}
				// Checked after each entry, so a cancelled build returns a partial collection that
				// its cancelled continuation never shows.
				if (token.IsCancellationRequested)
					break;
			}
			return items;
		}

		private ItemDescriptionCollection createTreeItems(IHost host, string filter, bool forceAdding, CancellationToken token)
		{
			var items = new ItemDescriptionCollection();
			// Devices without device-node support are skipped even when their names match.
			foreach (IIpDevice device in host.IpDevices.Where(d => d.IsDeviceNodesSupported))
			{
				bool isDeviceAdded = isFilterCompleted(device, filter) || forceAdding;
				ItemDescriptionCollection deviceItems = createTreeItems(device, filter, isDeviceAdded, token);
				if (isDeviceAdded || deviceItems.Any())
				{
					TreeItemDescription node = new TreeItemDescription(_namingService.GetDisplayName(device), device, false, false, null);
					items.Add(node);
					node.Items.Add(deviceItems);
				}
				if (token.IsCancellationRequested)
					break;
			}
			return items;
		}

		private ItemDescriptionCollection createTreeItems(IIpDevice device, string filter, bool forceAdding, CancellationToken token)
		{
			var items = new ItemDescriptionCollection();
			// Nodes come from the device's Equipment; the next overload applies the same keep rule
			// to each node's Nodes recursively.
			foreach (IDeviceNode node in device.Equipment.DeviceNodes)
			{
				bool isNodeAdded = isFilterCompleted(node, filter) || forceAdding;
				ItemDescriptionCollection nodeItems = createTreeItems(node, filter, isNodeAdded, token);
				if (isNodeAdded || nodeItems.Any())
				{
					TreeItemDescription item = new TreeItemDescription(_namingService.GetDisplayName(node), node, false, false, null);
					items.Add(item);
					item.Items.Add(nodeItems);
				}
				if (token.IsCancellationRequested)
					break;
			}
			return items;
		}

		private ItemDescriptionCollection createTreeItems(IDeviceNode deviceNode, string filter, bool forceAdding, CancellationToken token)
		{
			var items = new ItemDescriptionCollection();
			foreach (IDeviceNode node in deviceNode.Nodes)
			{
				bool isNodeAdded = isFilterCompleted(node, filter) || forceAdding;
				ItemDescriptionCollection nodeItems = createTreeItems(node, filter, isNodeAdded, token);
				if (isNodeAdded || nodeItems.Any())
				{
					TreeItemDescription item = new TreeItemDescription(_namingService.GetDisplayName(node), node, false, false, null);
					items.Add(item);
					item.Items.Add(nodeItems);
				}
				if (token.IsCancellationRequested)
					break;
			}
			return items;
		}

		private bool isFilterCompleted(INamedComponent component, string filter)
		{
			return isFilterCompleted(_namingService.GetDisplayName(component), filter);
		}

		private bool isFilterCompleted(string name, string filter)
		{
			// The filter arrives lowercased from InitTree, so only the name is lowered; "Camera 2"
			// matches "era".
			return string.IsNullOrWhiteSpace(filter) || name.ToLower().Contains(filter);
		}
	}
}
