/*
 * Fills a microphone combo from a ComponentDataSource. Setting DataSource reloads the items when
 * the source carries a provider. UpdateItems turns each microphone into an item named by the
 * source's Name function, or by DisplayName when there is none. The current Value is kept only
 * while it is still in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class AudioCardPropertyView : ComboPropertyView<ClientMicrophone>
	{
		public override object DataSource
		{
			set
			{
				// The base setter stores the object first, because Source reads it back through
				// DataSourceObject.
				base.DataSource = value;
				var source = Source;
				if (source != null && source.Provider != null)
					UpdateItems();
			}
		}

		public void UpdateItems ()
		{
			if (Source != null && Source.SelectAsync != null)
			{
				var all_values = Source.SelectAsync();
				var items = all_values.Select(o => new ItemDescription { Text = getName(o), Data = o });
				// An empty result still gets one blank item with null data, so the combo is never
				// left without items; Value then falls to FirstOrDefault, which is null.
				if (items.IsNullOrEmpty())
					items = new List<ItemDescription> { new ItemDescription { Text = string.Empty, Data = null } };
				SetItems(items);
				if (Value == null || !all_values.Contains(Value))
					Value = all_values.FirstOrDefault ();
			}
			else
				SetItems(Enumerable.Empty<ItemDescription>());
			UpdateValidationState();
		}

		/// <summary>
		/// Hides the base Source and is null whenever the data source object is not a
		/// ComponentDataSource.
		/// </summary>
		new protected ComponentDataSource Source { get { return DataSourceObject as ComponentDataSource; } }

		private string getName (ClientMicrophone obj)
		{
			if (Source.Name == null)
				return obj.DisplayName;
			return Source.Name(obj);
		}

		protected async override global::System.Threading.Tasks.Task FillControls ()
		{
			await base.FillControls();
			UpdateValidationState();
		}

		public class ComponentDataSource
		{
			public Func<IEnumerable<ClientMicrophone>> SelectAsync;
			public Func<ClientMicrophone, string> Name;
			public BusinessLayer.Contracts.IBusinessLayerProvider Provider;
		}
	}
}
