/*
 * A property view for choosing component ids, held as a string array, from the tree shown by a
 * ComponentTreeComboBox. A ComponentDataSource assigned as the data source is passed to the combo,
 * and its DefaultValue fills a null value. FillControls sends ValueField to the combo and waits
 * for the selection to be shown. A user selection change copies the combo's value back, marks the
 * view modified and revalidates. ComponentDataSource wraps a GroupComponentDataSource with a
 * search filter that is fixed when it is constructed.
 */
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using AddSubscriber = System.Func<System.IObserver<DynamicData.IChangeSet<DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views.TreeNodeItem, System.String>>, System.IDisposable>;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class GroupComponentPropertyView: ValuePropertyView<string[]>
	{
		private readonly ComponentTreeComboBox _comboBox = new ComponentTreeComboBox();
		/// <summary>
		/// Starts true, so nothing fails validation until a caller requires a value.
		/// </summary>
		bool _emptyValueAllowed = true;

		public GroupComponentPropertyView() 
		{
			Label.AutoSize = false;
			Label.MinimumSize = new Size(100,0);
			Label.Padding = new Padding(0, 3, 0, 0);

			_comboBox.SelectionChanged += comboBox_SelectionChanged;
			_comboBox.SelectionDisplayUpdated += comboBox_SelectionDisplayUpdated;

			var layout = new TableLayout() { Padding = LAYOUT_PADDING, ProcessInvisibleItems = true };
			layout.Add(Label, 0, 0);
			layout.Add(ValidationIcon, 1, 0);
			layout.Add(_comboBox, 2, 0, 2, 1);
			Layout = layout;
		}

		public bool ShowCheckBoxes
		{
			get => _comboBox.ShowCheckBoxes;
			set
			{
				// Assigning the current value returns without revalidating.
				if (_comboBox.ShowCheckBoxes == value)
					return;

				_comboBox.ShowCheckBoxes = value;
				UpdateValidationState();
			}
		}

		public override object DataSource 
		{
			set 
			{
				// The base setter runs first so that Source already reads the new object. The
				// default is applied only when no value is set, so an existing choice survives a
				// source change.
				base.DataSource = value;
				if (Value == null)
				{
					if (Source?.DefaultValue != null)
						Value = Source.DefaultValue;
				}
			}
		}

		public DisplayNameValue<string> EmptyItem 
		{
			get => _comboBox.EmptyItem;
			set => _comboBox.EmptyItem = value;
		}

		/// <summary>
		/// Groups cannot be picked, only the components under them (the ACFA component view's).
		/// </summary>
		public bool DisableSelectGroups
		{
			get => _comboBox.DisableSelectGroups;
			set => _comboBox.DisableSelectGroups = value;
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

		public override string GetStatus()
		{
			return _comboBox.Text;
		}

		public override void Dispose()
		{
			// The view owns the combo, so it disposes it before its own base cleanup.
			_comboBox.Dispose();
			base.Dispose();
		}
		

		protected bool IsContinuousMacro()
		{
			// The nearest ancestor with a MacroDataSource decides the result: true only for a
			// CONTINUOUS macro, and false when its macro is null or no such ancestor exists.
			for (var pv = ParentView; pv != null; pv = pv.ParentView)
			{
				if (pv.DataSource is MacroDataSource ds)
					return ds.Macro?.Type == GuiMacro.MacroType.CONTINUOUS;
			}
			return false;
		}

		protected bool IsFoldedIntoPositiveChain()
		{
			for (var pv = ParentView; pv != null; pv = pv.ParentView)
			{
				// The exact type is compared, so a subclass of PositivePropertyView does not
				// match.
				if (pv.GetType() == typeof(PositivePropertyView))
					return true;
			}
			return false;
		}

		protected override void OnSetDataSource()
		{
			_comboBox.Source = Source;
		}
		
		protected ComponentDataSource Source => DataSourceObject as ComponentDataSource;
		
		protected override async Task FillControls()
		{
			_comboBox.Value = ValueField;
			await _comboBox.ShowSelectionAsync();
			UpdateValidationState();
		}
		
		/// <summary>
		/// &amp;&amp; binds before ||, so the view is valid whenever the combo has a selection.
		/// Otherwise empty values must be allowed and either the value is null or empty or the
		/// combo shows text. Example: empty allowed, value ["a"], blank text and no selection gives
		/// invalid.
		/// </summary>
		protected override bool IsThisValid => IsEmptyValueAllowed &&
		                                       (Value.IsNullOrEmpty() || !_comboBox.Text.IsNullOrEmpty()) ||
		                                       _comboBox.HasSelection;

		protected override void FillData()
		{
			ValueField = _comboBox.Value;
		}
		
		void comboBox_SelectionChanged(object sender, EventArgs e)
		{
			ValueField = _comboBox.Value;
			// Only user selection changes set IsModified; FillControls does not.
			IsModified = true;
			UpdateValidationState();
		}

		void comboBox_SelectionDisplayUpdated(object sender, EventArgs e)
		{
			UpdateValidationState();
		}

		public class ComponentDataSource: BaseNotifyPropertyChanged {
			readonly GroupComponentDataSource _source;
			readonly GroupComponentDataSource.SearchFilter _query;

			public ComponentDataSource(
				GroupComponentDataSource source,
				bool camerasWithArchivesOnly = false,
				bool withChildComponents = false,
				bool devicesWithoutCameras = false,
				string[] defaultValue = null,
				bool withRelayOnly = false,
				bool withOnDemandReplicas = false,
				bool camerasOnly = false) {

				_source = source;
				// Connect and CreateVisibilityFilter share this one query, so the listed items and
				// the visibility rule use the same flags. LookupAsync passes no filter.
				_query = new GroupComponentDataSource.SearchFilter(
					camerasWithArchivesOnly,
					withChildComponents,
					devicesWithoutCameras,
					withRelayOnly,
					withOnDemandReplicas,
					camerasOnly);
				// Read by the view's DataSource setter when the view has no value yet.
				DefaultValue = defaultValue;
			}
			
			public string[] DefaultValue { get; }
			
			public TreeNodeItem RootItem => _source.RootItem;

			public IObservable<GroupComponentDataSource.TreeItemsChangeSet> Connect()
			{
				return _source.Connect(_query);
			}

			public Task<Optional<TreeNodeItem>> LookupAsync(string value)
			{
				return _source.LookupAsync(value);
			}
			
			public Func<TreeNodeItem, bool> CreateVisibilityFilter()
			{
				return GroupComponentDataSource.CreateVisibilityFilter(_query);
			}
		}

		
	}
}
