/*
 * Fills a combo box with components of type T taken from a ComponentDataSource and keeps the list
 * current. Setting DataSource moves the collection-changed and display-name-changed subscriptions
 * from the old source's provider to the new one and then calls UpdateItems. Both event handlers
 * also call UpdateItems, which rebuilds the items and restores a valid selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class ComponentPropertyView<T> : ComboPropertyView<T>
		where T : INamedComponent
	{
		protected ComponentDataSource Source { get { return DataSourceObject as ComponentDataSource; } }

		public override object DataSource
		{
			set
			{
				// Handlers are detached before base.DataSource is replaced, because afterwards
				// Source returns the new object and the old provider would keep calling this view.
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
				// The sorted sequence is deferred, so FirstOrDefault, the item projection and
				// Contains each enumerate Select's result again. If the first item is an ICamera,
				// everything is re-sorted by DisplayId; that sort is stable, so equal ids stay in
				// name order.
				var list = Source.Select().OrderBy(o => o.Name);
				var first = list.FirstOrDefault();
				if (first != null && first is ICamera)
				{
					list = list.OrderBy(o => new DisplayId(((ICamera)o).DisplayId));
				}
				IEnumerable<ItemDescription> res =
					list.Select(o => new ItemDescription { Text = getName(o, naming), Data = o });
				if (Source.IsFirstEmpty)
				{
					res = new List<ItemDescription> { new ItemDescription { Text = string.Empty, Data = null } }.Concat(res);
					// The prepended empty item carries null Data, so resetting first makes the
					// fallback below select that empty item instead of the first component.
					first = default(T);
				}
				SetItems(res);
				// A current value is kept only while it is still in the list. Otherwise
				// DefaultValue is used when it is set, even if it returns null, and first is used
				// when it is not.
				if (Value == null || !list.Contains(Value))
				{
					if (Source.DefaultValue != null)
						Value = Source.DefaultValue();
					else
						Value = first;
				}
			}
			else
			{
				SetItems(new ItemDescription[0]);
			}
		}

		/// <summary>
		/// The selected component with the name it is shown under (SmsRuleView keeps both in its rule).
		/// </summary>
		public NamedValue<T> NamedValue
		{
			get { return new NamedValue<T> { Name = ComboBox.Text, Value = Value }; }
		}

		private string getName(T obj, IObjectNamingService naming)
		{
			return Source.Name == null
			       	? naming.GetDisplayName(obj)
			       	: Source.Name(obj, naming);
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
			public Func<IEnumerable<T>> Select;
			public global::System.Func<T, IObjectNamingService, string> Name;
			public IBusinessLayerProvider Provider;
			public Func<T> DefaultValue;

			public bool IsFirstEmpty;
		}
	}
}
