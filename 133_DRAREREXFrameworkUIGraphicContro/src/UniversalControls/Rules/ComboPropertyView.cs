/*
 * A generic property view that puts a label, a validation icon and a ComboBox in one table row and
 * keeps the combo's selection in step with the typed value. FillControls loads Items and the
 * current value into the combo. A user pick runs RefillData and revalidates, and FillData reads
 * the selection back. Validation depends on IsEmptyValueAllowed, which the Enable helpers keep
 * permissive while an init action runs. ComponentPropertyView loads string items asynchronously
 * through a delegate in its data source, cancelling any earlier load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules {
	public class ComboPropertyView<T>: ValuePropertyView<T>
	{
		/// <summary>
		/// Starts true, so an empty selection passes validation until a caller turns the check on.
		/// </summary>
		bool _emptyValueAllowed = true;

		public ComboPropertyView()
		{
			var layout = new TableLayout() { Padding = LAYOUT_PADDING, ProcessInvisibleItems = true };
			Label.AutoSize = false;
			layout.Add(Label, 0, 0);
			Label.MinimumSize = new global::System.Drawing.Size(100,0);
			Label.Padding = new Padding(0, 3, 0, 0);
			layout.Add(ValidationIcon, 1, 0);

			ComboBox = new ComboBox {
				NeedSelection = true,
				NeedFilter = true
			};
			ComboBox.ItemSelected += (o, e) =>
			{
				ComboBox c = o as ComboBox;
				// Selections raised while the combo is updating are skipped, so programmatic
				// refills do not write back into the value.
				if (c != null && c.IsUpdating)
					return;
				RefillData();
				UpdateValidationState();
			};

			layout.Add(ComboBox, 2, 0, 2, 1);
			Layout = layout;
		}

		public bool IsEmptyValueAllowed
		{
			get => _emptyValueAllowed;
			set
			{
				_emptyValueAllowed = value;
				UpdateValidationState();
			}
		}

		/// <summary>
		/// Empty values are allowed while the action runs, and the check is switched on afterwards
		/// even if the action throws. A previous setting is not restored, and each assignment
		/// revalidates.
		/// </summary>
		public async Task EnableNotAllowEmptyValueAsync(Func<Task> initViewActionAsync)
		{
			IsEmptyValueAllowed = true;
			
			try
			{
				await initViewActionAsync();
			}
			finally
			{
				IsEmptyValueAllowed = false;
			}
		}
		
		public void EnableNotAllowEmptyValue(Action initViewAction)
		{
			IsEmptyValueAllowed = true;
			
			try
			{
				initViewAction();
			}
			finally
			{
				IsEmptyValueAllowed = false;
			}
		}

		public override string GetStatus()
		{
			return ComboBox.Text;
		}
				
		public void SetItems(IEnumerable<ItemDescription> value)
		{
			if (value != null)
			{
				// Null input is ignored, and a sequence equal to the current Items does nothing,
				// so reloading the same items does not rebuild the combo.
				if (Items == null || !Items.SequenceEqual(value))
				{
					Items = value.ToArray();
					RefillControls();
					UpdateValidationState();
				}
			}
		}
		
		public override Object DataSource
		{
			set
			{
				// Both sides are typed as object, so this compares references, and only a
				// different object closes an open popup.
				if (DataSource != value)
					ComboBox.HidePopup();

				base.DataSource = value;
			}
		}
		
		protected ComboBox ComboBox { get; private set; }

		protected override bool IsThisValid
		{
			get
			{
				// With empty values forbidden, a selection whose data is neither null nor an empty
				// string is required.
				if (IsEmptyValueAllowed)
					return true;

				if (ComboBox.Selected == null)
					return false;

				object data = ComboBox.SelectedData;
				if ((data is string && string.IsNullOrEmpty((string)data)) || data == null)
					return false;

				return true;
			}
		}

		protected IEnumerable<ItemDescription> Items { get; private set; }
		
		protected override async Task FillControls()
		{
			// NeedSelection is switched off while items and value are loaded, and it is switched
			// back on only if it was on before.
			var needSelection = ComboBox.NeedSelection;
			if (needSelection)
				ComboBox.NeedSelection = false;

			ComboBox.CreateItems(Items);
			// set the item but not rise the event
			ComboBox.SelectedData = ValueField;
			// A null value, or one not found among the items, clears the text so no stale text
			// stays visible.
			if (ValueField == null || ComboBox.Selected == null)
			{
				ComboBox.Text = string.Empty;
			}
			if (needSelection)
				ComboBox.NeedSelection = true;

			// When nothing matched, ValueField keeps its previous value.
			if (ComboBox.SelectedData != null)
				ValueField = (T)ComboBox.SelectedData;
			
			UpdateValidationState();
		}

		protected override void FillData()
		{
			ValueField = (T)ComboBox.SelectedData;
		}
	}

	public class ComponentPropertyView: ComboPropertyView<String>
	{
		/// <summary>
		/// When true, an empty item is put first even if items were found; an empty result always
		/// gets one.
		/// </summary>
		public bool IsFirstEmpty = false;
		
		CancellationTokenSource _cts;

		protected override bool IsThisValid
		{
			get
			{
				if (IsEmptyValueAllowed)
					return true;

				if (ComboBox.Selected == null)
					return false;

				object data = ComboBox.SelectedData;
				// Unlike the base rule, a selection with null data counts as valid here; only an
				// empty string fails.
				if (data is string && string.IsNullOrEmpty((string)data))
					return false;

				return true;
			}
		}
		
		public override Object DataSource
		{
			set
			{
				base.DataSource = value;
				// Only a ComponentDataSource starts a reload, which runs unawaited with its
				// exceptions logged.
				if (Source != null)
					UpdateItemsAsync().AddTaskExceptionLogging();
			}
		}
		
		protected ComponentDataSource Source => DataSourceObject as ComponentDataSource;

		public class ComponentDataSource
		{
			public Func<CancellationToken, Task<IEnumerable<MacroComponentNamedValue<String>>>> SelectAsync;
		}

		public async Task UpdateItemsAsync()
		{
			var source = Source;
			if (source == null) 
			{
				SetItems(Enumerable.Empty<ItemDescription>());
			} 
			else 
			{
				if (IsDisposed)
					return;
				
				// in case of multiple equal calls try to execute only last one
				_cts?.Cancel();
				_cts?.Dispose();
				_cts = new CancellationTokenSource();
				var token = _cts.Token;

				var array  = await source.SelectAsync(token);
				// A later call cancels this token, so an older load stops here after its await and
				// only the newest result reaches SetItems.
				token.ThrowIfCancellationRequested();
				// Items are sorted with FriendlyNamedObjectComparer, labelled with
				// DisplayIdWithName, and carry Value as data plus their check state.
				var list = array
					.OrderBy(o => o, new FriendlyNamedObjectComparer())
					.Select(o => new ItemDescription(o.DisplayIdWithName, o.Value) {Checkable = o.Checkable, Checked = o.Checked})
					.ToList();
				if (IsFirstEmpty || !list.Any())
					list.Insert(0, createEmptyItem());
				SetItems(list);
			}
		}

		public void ClearItems()
		{
            SetItems(new [] { createEmptyItem() });
		}
		
		
		private static ItemDescription createEmptyItem()
		{
			// Text and data are empty strings, so with empty values forbidden, choosing this item
			// fails validation.
			return new ItemDescription(null, null) {Text = string.Empty, Data = string.Empty};
		}
		
		
		public override void Dispose()
		{
			// Any pending load is cancelled and the source released only on the first dispose.
			if(!IsDisposed)
			{
				_cts?.Cancel();
				_cts?.Dispose();
				_cts = null;
			}
			base.Dispose();
		}
	}
}
