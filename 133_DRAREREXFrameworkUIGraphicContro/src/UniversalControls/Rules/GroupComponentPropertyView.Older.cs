/*
 * Builds a tree combo for one domain, showing components of type T arranged as the business
 * layer's group managers group them. DataSource moves change subscriptions between providers like
 * ComponentPropertyView does and then calls UpdateItems. UpdateItems creates one top-level node
 * per group manager adapter whose Domain equals Source.Domain and fills each node recursively
 * through addItemsFrom. Tree items hold Group objects, components, or -1 for the optional empty
 * entry, so the base view is typed on object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.OEM;

using DRAREREX.Framework.UI.GraphicControls.Properties;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
	public class GroupComponentPropertyView<T> : TreeComboPropertyView<object>
		where T : INamedComponent
	{
		protected ComponentDataSource Source { get { return DataSourceObject as ComponentDataSource; } }
		public string EmptyItemDescription { get; set; }

		public bool DisableSelectGroups { get; set; }

		public override object DataSource
		{
			set
			{
				if (Source != null && Source.Provider != null)
				{
					Source.Provider.ComponentCollectionChangedObserver.AnyCollectionChanged -= onCollectionChanged;
					Source.Provider.ComponentPropertiesChangedObserver.DisplayNameChanged -=
						onComponentDisplayNameChanged;
				}
				base.DataSource = value;
				if (Source != null && Source.Provider != null)
				{
					Source.Provider.ComponentCollectionChangedObserver.AnyCollectionChanged += onCollectionChanged;
					Source.Provider.ComponentPropertiesChangedObserver.DisplayNameChanged += onComponentDisplayNameChanged;
					UpdateItems();
				}
			}
		}

		public void UpdateItems()
		{
			if (Source != null && Source.Select != null)
			{
				var naming = ServiceLocator.GetInstance<IObjectNamingService>();


				// Null names sort as empty strings. When the first item is an ICamera the list is
				// re-sorted by DisplayId, and ties keep name order because the sort is stable.
				var list = Source.Select().OrderBy(o => o.Name ?? string.Empty);
				object first = list.FirstOrDefault();
				if (first != null && first is ICamera)
				{
					list = list.OrderBy(o => new DisplayId(((IFriendlyNamedComponent)o).DisplayId));
				}

				var listValues = list.ToList();
				IList<TreeItemDescription> TreeItems = new List<TreeItemDescription>();

				if (EmptyItemDescription != null)
				{
					// The chained assignment also sets first to -1, so when there is an empty
					// entry the fallback below selects that entry rather than a component.
					TreeItems.Add(new TreeItemDescription { Text = EmptyItemDescription, Data = first = -1 });
				}

				foreach (IGroupManagerAdapter ga in Source.Provider.GroupManagerAdapters.Where(a => a.Domain == Source.Domain))
				{
					TreeItems.Add(addItemsFrom(ga, ga.GetRootGroup(), listValues, ga.Domain.DisplayName));
				}

				Items = TreeItems;

				// An existing value is not checked against the new items. A DefaultValue result of
				// null still falls through to first.
				if (Value == null)
				{
					if (Source.DefaultValue != null)
						Value = Source.DefaultValue();
					if (Value == null)
						Value = first;
				}
			}
			else
			{
				Items = new TreeItemDescription[0];
			}
		}

		private TreeItemDescription addItemsFrom(IGroupManagerAdapter manager, Group root, IEnumerable<T> cameras, string name)
		{
			// With DisableSelectGroups set, the group node carries null Data instead of its Group.
			var res = new TreeItemDescription(name, DisableSelectGroups ? null : root);
			// Subgroups receive only the components that are not IP devices. Cameras attached to
			// this group are shown only when they belong to the given list, so the list acts as a
			// filter over the group tree.
			var groupCameras = cameras.Where(o => !(o is IIpDevice)).ToList();
			foreach (Group gr in manager.GetGroupsFor(root))
			{
				res.Items.Add(addItemsFrom(manager, gr, groupCameras, gr.Name.Short));
			}
			foreach (ICameraAdapter a in manager.GetCamerasFor(root))
			{
				if (cameras.Contains((T)(object)a.Camera))
				{
					var camera = new TreeItemDescription(a.DisplayIdWithName, a.Camera);
					FillCameraComponents(camera);
					res.Items.Add(camera);
				}
			}
			var naming = ServiceLocator.GetInstance<IObjectNamingService>();
			// IP devices are appended only at the root, since nested groups receive a list without them.
			foreach (var device in cameras.Where(o => o is IIpDevice))
			{
				var cam = (IIpDevice)(object)device;
				var camera = new TreeItemDescription(naming.GetDisplayName(cam), cam);
				FillCameraComponents(camera);
				res.Items.Add(camera);
			}
			return res;
		}

		protected virtual void FillCameraComponents(ItemDescription parent)
		{

		}

		private void onCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IComponent> e)
		{
			UpdateItems();
		}

		private void onComponentDisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
		{
			if (e.Data is T)
			{
				UpdateItems();
			}
		}

		public class ComponentDataSource
		{
			public IDomain Domain;
			public Func<IEnumerable<T>> Select;
			public IBusinessLayerProvider Provider;
			public Func<T> DefaultValue;
		}
	}

}
