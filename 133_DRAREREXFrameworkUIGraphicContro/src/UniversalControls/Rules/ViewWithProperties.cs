/*
 * A widget that hosts child property views, each itself a ViewWithProperties. FillProperties
 * declares the allowed child types through AddProperty, each with a count range and a uniqueness
 * flag. CreateRequiredParameters then tops each type up to its minimum, and assigning a new
 * DataSource tears all of this down and rebuilds it. The add buttons insert either the only
 * candidate type directly or a type picked from a popup menu, placing the view into both Controls
 * and PropertiesLayout at the chosen index. UpdateControls renumbers the children and recomputes
 * removability and button visibility after each change. IsModified spreads up to parents when set
 * and down to children when cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class ViewWithProperties : UniversalWidget
	{
		public event EventHandler ModifiedChanged;
		public event EventHandler NewItemAdded;
		public event EventHandler ValidationStateUpdated;

		private bool _isModified;
		/// <summary>
		/// Pairs FillData with FillControls; RefillData and RefillControls drive it.
		/// </summary>
		readonly TwoSourcesLink _dataControlsLink;
		/// <summary>
		/// Insert position for the next added property, taken from the clicked button's Tag.
		/// </summary>
		protected int AddIndex;
		protected readonly List<ViewProperty> Properties = new List<ViewProperty>();
		private PopupMenu _popupMenu;
		protected Button RemoveButton;

		protected Button AddPropertyButton;
		protected Button FloatingAddButton;

		protected object DataSourceObject;

		/// <summary>
		/// Create runs before the buttons are wired, so overrides can build them there.
		/// FillProperties and CreateRequiredParameters run while DataSource is still null.
		/// </summary>
		protected ViewWithProperties()
		{
			_dataControlsLink = new TwoSourcesLink(FillData, FillControls);
			Create();

			if (AddPropertyButton != null)
			{
				// A Tag of -1 means "append"; onAddPropertyClick turns negative tags into the
				// current child count.
				AddPropertyButton.Tag = -1;
				AddPropertyButton.Click += onAddPropertyClick;
				AddPropertyButton.Name = "AddPropertyButton";
			}
			if (FloatingAddButton != null)
			{
				FloatingAddButton.Click += onAddPropertyClick;
				FloatingAddButton.Name = "FloatingAddButton";
			}
			
			FillProperties();
			CreateRequiredParameters();
		}

		protected virtual bool CanRemove { get => RemoveButton is { IsVisible: true }; set { if (RemoveButton != null) { RemoveButton.IsVisible = value; } } }
		protected virtual bool IsMovable { get => false; }

		public virtual string GetStatus() { return string.Empty; }
		public virtual object DataSource 
		{ 
			get { return DataSourceObject; }

			set 
			{
				// Assigning the same reference does nothing. Otherwise every child and declaration
				// is removed, and they are rebuilt only for a non-null source, so null leaves the
				// view empty.
				if (DataSourceObject == value)
					return;

				DataSourceObject = value;
				resetProperties();
				OnSetDataSource();

				if (DataSourceObject == null)
					return;
				FillProperties();
				CreateRequiredParameters();
			}
		}

		protected virtual void OnSetDataSource()
		{}

		protected virtual void Create()
		{
			FloatingAddButton ??= CreateFloatingAddButton();
			if (FloatingAddButton != null)
			{
				FloatingAddButton.IsVisible = false;
				Controls.Add(FloatingAddButton);
			}
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			base.OnMouseMove(e);
			_lastMousePoint = e.Location;
			updateFloatingAddButton();
		}

		void updateFloatingAddButton()
		{
			if (FloatingAddButton is {IsVisible: true})
			{
				var propertyControls = PropertyControls().ToArray();

				// For example, with three children and the pointer below all of them,
				// GetInsertPosition returns 3, which is clamped to 2, so the button sits at the
				// top of the last child.
				var insertPosition = MathHelper.FitToInterval(GetInsertPosition(_lastMousePoint), 0, propertyControls.Length - 1);
				FloatingAddButton.Location = new Point(Width - FloatingAddButton.Width - FloatingAddButton.Margin.Right,
					propertyControls[insertPosition].Bounds.Top);
				// onAddPropertyClick reads this Tag back as AddIndex.
				FloatingAddButton.Tag = insertPosition;
			}
		}

		/// <summary>
		/// Returns the Index of the first movable child whose vertical midpoint lies below the
		/// point, else the total child count. For example, midpoints 20 and 60 with Y=40 select the
		/// second movable child.
		/// </summary>
		public int GetInsertPosition(Point location)
		{
			return PropertyControls().Where(c => c.IsMovable)
				.FirstOrDefault(pv => (pv.Bounds.Top + pv.Bounds.Bottom) / 2 > location.Y)?.Index 
				?? PropertyControls().Count();
		}

		protected virtual Button CreateAddButton()
		{
			return null;
		}

		protected virtual Button CreateRemoveButton()
		{
			return null;
		}

		protected virtual Button CreateFloatingAddButton()
		{
			return null;
		}

		protected virtual void FillProperties()
		{}

		private void resetProperties()
		{
			Properties.Clear();
			RemoveParametersControls();
		}

		protected void RemoveParametersControls()
		{
			// Takes a snapshot because each removal changes Controls. Passing false keeps
			// IsModified unchanged.
			PropertyControls().ToList().ForEach(view => RemoveParameter(view, false));
		}

		/// <summary>
		/// Only records the declaration; views are created later by CreateRequiredParameters or the
		/// add buttons.
		/// </summary>
		public void AddProperty<T>(int minCount = 1, int maxCount = 1, bool unique = false)
		{
			Properties.Add(new ViewProperty(typeof(T), minCount, maxCount, unique));
		}

		protected virtual void CreateRequiredParameters()
		{
			Properties.ForEach(property =>
			{
				// Starts from the count already present, so repeated calls add only what is
				// missing. With Count.Begin 2 and one existing view, one view is added.
				for (var i = propertyControls(property.Type).Count(); i < property.Count.Begin; i++)
				{
					// Passes false so UpdateControls runs once, after all types are filled.
					AddPropertyView(property.Type, false);
				}
			});
			UpdateControls();
		}

		public ViewWithProperties AddPropertyView(Type type, bool updateControls, int index = -1, bool justCreated = false)
		{
			var parameter = Activator.CreateInstance(type).As<ViewWithProperties>();
			parameter.IsJustCreated = justCreated;
			addPropertyView(parameter, updateControls, index);
			return parameter;
		}

		protected void AddPropertyView(ViewWithProperties view, int index = -1)
		{
			addPropertyView(view, true, index);
		}

		private void addPropertyView(ViewWithProperties view, bool updateControls, int index)
		{
			if (view.RemoveButton != null)
			{
				view.RemoveButton.Click += OnRemoveParameter;
			}

			if (index < 0)
			{
				index = PropertyControls().Count();
			}

			// Validation changes in a child bubble up through this view's UpdateValidationState.
			view.ValidationStateUpdated += (o, e) => UpdateValidationState();
			view.Index = index;
			var type = view.GetType();
			// Counts earlier siblings of exactly the same type; UpdateControls recomputes this
			// from control order.
			view.SameTypeIndex = PropertyControls().Take(index).Count(c => c.GetType() == type);
			view.ParentView = this;
			// A child that already has a data source keeps it. Otherwise it receives
			// GetChildDataSource, which is this view's own source unless overridden, and the
			// assignment triggers the child's own rebuild.
			view.DataSource ??= GetChildDataSource(view);
			OnInsertPropertyView(view, index);
			if (updateControls)
			{
				UpdateControls();
			}
		}

		protected virtual void OnInsertPropertyView(ViewWithProperties view, int index)
		{
			// deltaIndex is the number of children after the insert point, and positions are
			// counted back from the end. For example, 3 children, index 1 and 5 controls give
			// delta 2, so the insert lands at 5-1-2=2.
			var deltaIndex = PropertyControls().Count() - Math.Max(0, index);
			Controls.InsertAt(Controls.Count - 1 - deltaIndex, view);
			PropertiesLayout.Items.Insert(PropertiesLayout.Items.Count - 1 - deltaIndex, view);
		}

		protected virtual object GetChildDataSource(ViewWithProperties view) { return DataSourceObject; }

		protected virtual void OnBeforeRemoved(bool byRemoveButton) {}

		protected virtual void OnRemoveParameter(Object sender , EventArgs e)
		{
			// Walks up from the clicked control to the nearest enclosing ViewWithProperties and
			// removes that view.
			for (var view = sender as UniversalWidget; view != null; view = view.Parent as UniversalWidget)
			{
				if (view is ViewWithProperties v) 
				{
					RemoveParameter(v, true);
					break;
				}
			}
		}

		public void RemoveParameter(ViewWithProperties parameter, bool byRemoveButton)
		{
            if (parameter == null)
            {
                return;
            }
            // The parent link is cleared before DataSource, so modifications raised while the
            // child tears down its own children no longer reach this view.
            parameter.OnBeforeRemoved(byRemoveButton);
            parameter.ParentView = null;
            parameter.DataSource = null;
            Controls.Remove(parameter);
            PropertiesLayout?.Items.Remove(parameter);
            parameter.Dispose();
            UpdateControls();
            // Only removals made with the remove button mark the view modified.
            if (byRemoveButton)
                IsModified = true;
        }

		public int Index { get; private set; }

		public int SameTypeIndex { get; private set; }

		public void UpdateControls()
		{
			foreach (var property in Properties)
			{
				var views = propertyControls(property.Type).ToList();
				// A type's views can be removed only while more exist than Count.Begin. With a
				// minimum of 1, two views are both removable and a single view is not.
				var canRemove = views.Count > property.Count.Begin;
				for (var i = 0; i < views.Count; i++)
				{
					views[i].CanRemove = canRemove;
					views[i].SameTypeIndex = i;
				}
			}

			var propertyControls1 = PropertyControls().ToList();
            for (var i = 0; i < propertyControls1.Count; i++)
			{
				propertyControls1[i].Index = i;
			}

			if (AddPropertyButton != null)
			{
				AddPropertyButton.IsVisible = AddButtonVisible;
			}

			if (FloatingAddButton != null)
			{
				// The floating button also needs at least one movable child to position against.
				FloatingAddButton.IsVisible = AddButtonVisible && PropertyControls().Count(c => c.IsMovable) > 0;
			}
		}

		protected virtual bool AddButtonVisible => CanCreateProperties.Any();

		protected virtual void OnAddParameter(object sender, EventArgs e)
		{
			if ((sender as IItem) is { } item)
			{
				// item.Data holds the Type stored by CreateItems, and the view is flagged as just
				// created.
				AddPropertyView(item.Data as Type, true, AddIndex, true);
				IsModified = true;
				OnNewItemAdded();
			}
		}

		protected virtual Layout PropertiesLayout => null;

		protected static string GetCaption(Type t)
		{
			// When the type has no caption, this falls back to the caption of its base type's
			// first generic argument.
			var result = CaptionAttribute.GetCaption(t);
			if (string.IsNullOrEmpty(result))
			{
				var genericType = GetGenericArgument(t);
				if (genericType != null)
				{
					return CaptionAttribute.GetCaption(genericType);
				}
			}
			return result;
		}

		protected void onAddPropertyClick(object sender, EventArgs e)
		{
			if ((sender as Button) is not {} button) return;

			AddIndex = (int) button.Tag;
			if (AddIndex < 0)
			{
				AddIndex = PropertyControls().Count();
			}

			var items = CreateItems();
			// A single candidate is added without a menu. Zero candidates reach showPopup, which
			// shows nothing for an empty list.
			if (items.Count == 1)
			{
				OnAddParameter(items[0], EventArgs.Empty);
			}
			else
			{
				showPopup(button, items);
			}
		}

		protected virtual List<IItem> CreateItems()
		{
			return CanCreateProperties.Select(property => new ItemDescription {Text = GetCaption(property.Type), Data = property.Type} as IItem).ToList();
		}

		protected virtual IEnumerable<ViewProperty> CanCreateProperties
		{
			get
			{
				var anyExist = PropertyControls().Any();
				// If any unique type already has a view, nothing can be added. A unique type is
				// offered only when there are no children at all, and every type is offered only
				// while below Count.End.
				var uniqueExist = Properties.Where(o => o.IsUnique).Any(o => propertyControls(o.Type).Any());
				return Properties.Where(o => !uniqueExist 
				                             && !(anyExist && o.IsUnique)
				                             && propertyControls(o.Type).Count() < o.Count.End);
			}
		}

		protected virtual int MenuRightMargin => 0;

		private void showPopup(IGraphicControl master, IEnumerable<IItem> items)
		{
			if (_popupMenu == null)
			{
				_popupMenu = CreateMenu();
				// The menu is built once; both add buttons become focusable and forward focus to
				// the menu items.
				new[] { AddPropertyButton, FloatingAddButton }.Where(b => b != null).ForEach(b =>
				{
					b.IsFocusable = true;
					b.FocusEventReceivers.Add(_popupMenu.Items);
				});
				_popupMenu.Margin = new Padding(0,0, MenuRightMargin, 0);
				_popupMenu.Items.ItemClick += OnAddParameter;
			}
			// While the menu is open, its items are not rebuilt.
			if (!_popupMenu.IsVisible)
			{
				_popupMenu.Items.CreateItems(items);
				if (_popupMenu.Items.Count > 0)
				{
					_popupMenu.ToggleShow(master, ContentAlignment.BottomLeft);
				}
			}
		}

		public override void InvalidateLayout()
		{
			base.InvalidateLayout();
			_popupMenu?.InvalidateLayout();
		}

		Point _lastMousePoint;
/// <summary>
/// Repositions the floating button before the base layout pass.
/// </summary>
public override void ValidateLayout()
		{
			updateFloatingAddButton();
			base.ValidateLayout();
		}


		protected virtual PopupMenu CreateMenu()
		{
			return new PopupMenu(null) {AutoSize = true};
		}

		protected IEnumerable<ViewWithProperties> PropertyControls()
		{
			return this.PropertyControls<ViewWithProperties>();
		}

		private IEnumerable<ViewWithProperties> propertyControls(Type type)
		{
			// Matches the exact type, unlike PropertyControls<T>, which also includes subclasses.
			return Controls.Where(c => c.GetType() == type)
				.Cast<ViewWithProperties>();
		}

		public IEnumerable<TProperty> PropertyControls<TProperty>() where TProperty : ViewWithProperties
		{
			return Controls.Where(c => c is TProperty)
				.Cast<TProperty>();
		}


		public ViewWithProperties ParentView { get; private set; }

		protected bool IsJustCreated { get; private set; }

		public virtual bool IsModified
		{
			get { return _isModified; }
			set
			{
				// Clearing an already clear flag does nothing. Setting true always propagates to
				// the parent and re-raises the notification, even if the flag was already true.
				if (!value && !_isModified)
					return;
				_isModified = value;
				if (_isModified)
				{
					IsJustCreated = false;
					if (ParentView != null)
						ParentView.IsModified = true;
				}
				else
				{
					PropertyControls().ForEach(c => c.IsModified = false);
				}
				// The task is not awaited; faults are only logged.
				OnModifiedChanged().AddTaskExceptionLogging().ConfigureAwait(false);
			}
		}

		protected virtual async Task OnModifiedChanged()
		{
			CallHelper.Call(ModifiedChanged, this);
		}

		protected virtual void OnNewItemAdded()
		{
			CallHelper.Call(NewItemAdded, this);
		}

		protected virtual void UpdateValidationState()
		{
			onValidationStateUpdated();
		}

		private void onValidationStateUpdated()
		{
			CallHelper.Call(this, ValidationStateUpdated);
		}

		/// <summary>
		/// Valid only when this view and every descendant are valid.
		/// </summary>
		public bool IsValid => IsThisValid && PropertyControls().All(c => c.IsValid);
		protected virtual bool IsThisValid => true;

		protected virtual async Task FillControls() {}

		protected void RefillControls(Action action = null)
		{
			if (DataSourceObject != null)
				_dataControlsLink.FillSecondAsync(action);
		}

		protected virtual void FillData() {}

		protected void RefillData()
		{
			// IsModified is set only when FillFirst returns true.
			if (DataSourceObject != null && _dataControlsLink.FillFirst())
				IsModified = true;
		}

		protected static Type GetGenericArgument(Type viewType)
		{
			// Checks only the direct base type and takes its first type argument.
			return viewType.BaseType?.IsGenericType == true
				? viewType.BaseType.GetGenericArguments()[0]
				: null;
		}

		protected void CreateGenericProperties(IEnumerable<Type> parameterTypes)
		{
			parameterTypes.ForEach(t =>
			{
				// Types with no matching declaration are skipped, and a repeated type adds another
				// view.
				var property = Properties.FirstOrDefault(p => GetGenericArgument(p.Type) == t);
				if (property != null)
				{
					AddPropertyView(property.Type, false);
				}
			});
			UpdateControls();
		}

		public override void Dispose()
		{
			_popupMenu?.Dispose();
			base.Dispose();
		}

		public override HelpText HelpText
		{
			get
			{
				var result = base.HelpText;
				// Adds both positions to the base help text.
				result.AddValue("Index", Index);
				result.AddValue("SameTypeIndex", SameTypeIndex);
				return result;
			}
		}
	}
}
