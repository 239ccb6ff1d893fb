/*
 * Binds a check-tree item to a component adapter and keeps its caption and icon current. Mouse
 * handlers raise DragBegin once the pointer leaves a small zone around the press point.
 * Right-clicks and check-changing events, from this item's checkbox or from child items, are
 * re-raised from this item. Component change events go into a subject throttled at 500 ms and come
 * back on the captured synchronization context. There they flag the item and invalidate its
 * layout, and ValidateLayout then rebuilds the caption. The subscriptions live in Cleanup, which
 * Dispose releases before the base item.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
	public class ComponentTreeItem : CheckTreeItem
	{
		private static Size _dragSize = SystemInformation.DragSize;
		protected const int WAIT_MILLISECONDS = 500;

		/// <summary>
		/// Set on mouse down and cleared once a drag starts, so one press raises DragBegin at most
		/// once.
		/// </summary>
		private Point? _mouseDownLocation;

		private bool _drag;

		private Subject<Unit> _onComponentChanged;

		private readonly IUIOptions UiOptions = DependencyInjector.ServiceLocator
			.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;

		protected IComponentAdapter Component { get; private set; }

		protected bool IsComponentChanged { get; private set; }

		/// <summary>
		/// Holds the subject, its throttled subscription and the event unhooking created in
		/// initComponent.
		/// </summary>
		protected CompositeDisposable Cleanup { get; } = new CompositeDisposable();

		public ComponentTreeItem(IItem item, bool isChild, bool checkable, string checkBoxIcon, string backgroundImage, bool isCheckboxAllowed)
			: base(isChild, checkable, checkBoxIcon, backgroundImage, isCheckboxAllowed)
		{
			// If Data is not an IComponentAdapter, Component stays null and no change tracking or
			// caption refresh happens.
			if (item.Data is IComponentAdapter component)
			{
				initComponent(component);
			}
		}

		protected override void CreateItemButton()
		{
			base.CreateItemButton();
			base.ItemButton.MouseMove += OnButtonMouseMove;
			base.ItemButton.MouseDown += OnButtonMouseDown;
			base.ItemButton.MouseClick += OnItemButtonMouseClick;
		}

		protected override ItemTreeView CreateChildItems(bool isChild)
		{
			// The child tree's drag, check and item-change events are re-raised from this item, so
			// listeners attach in one place.
			ComponentsTreeView obj = new ComponentsTreeView(isChild, base.Checkable, base.CheckIcon, base.ItemBackgroundImage, IsCheckboxAllowed);
			obj.ItemDragBegin += callDragBegin;
			obj.ItemButtonCheckedChanging += childItem_ButtonCheckedChanging;
			obj.ItemsChanged += childItems_ItemsChanged;
			return obj;
		}

		private void OnItemButtonMouseClick(object sender, ChainedMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				CallHelper.Call(this, RightClick, e);
			}
		}

		public override void InitLayout(IItem itemDescription)
		{
			base.InitLayout(itemDescription);
			base.CheckButton.CheckedChanging += checkButton_ButtonCheckedChanging;
		}

		private void component_IsComponentChanged(object o, EventArgs e)
		{
			_onComponentChanged.OnNext(Unit.Default);
		}

		public override void Dispose()
		{
			Cleanup.Dispose();
			base.Dispose();
		}

		protected void OnButtonMouseDown(object sender, ChainedMouseEventArgs e)
		{
			_drag = false;
			_mouseDownLocation = e.Location;
		}

		protected void OnButtonMouseMove(object sender, ChainedMouseEventArgs e)
		{
			// Holding Shift blocks a drag from starting. Without a prior mouse down,
			// _mouseDownLocation is null and no drag begins.
			if (Control.ModifierKeys != Keys.Shift && e.Button == MouseButtons.Left && !_drag && _mouseDownLocation.HasValue
			    && mouseDistanceMet(e.Location, _mouseDownLocation.Value))
			{
				this.callDragBegin(this, e);
				_drag = true;
				_mouseDownLocation = null;
			}
		}

		public override void ValidateLayout()
		{
			// The caption is rebuilt only when all four conditions hold. Otherwise
			// IsComponentChanged stays set, so a later pass can still apply the change.
			if (IsLayoutDirty && Component != null
				&& IsComponentChanged && IsVisible)
			{
				var caption = TreeObjectBuilder.GetComponentText(UiOptions, Component);
				this.SetTextAndIcon(caption,
					TreeObjectBuilder.TextColor,
					TreeObjectBuilder.GetIcon(base.ResourceManager, Component));
				IsComponentChanged = false;
			}
			base.ValidateLayout();
		}

		private void childItem_ButtonCheckedChanging(object sender, DataEventArgs<(bool Checked, CancelEventArgs Args)> e)
		{
			// A child's sender is passed on, while the item's own checkbox reports this item as
			// the sender.
			CallHelper.Call(this.ButtonCheckedChanging, sender, e.Data);
		}

		private void checkButton_ButtonCheckedChanging(object sender, DataEventArgs<(bool Checked, CancelEventArgs Args)> e)
		{
			CallHelper.Call(this.ButtonCheckedChanging, this, e.Data);
		}

		private void childItems_ItemsChanged(object sender, EventArgs e)
		{
			OnItemChanged();
		}

		private void callDragBegin(object sender, EventArgs e)
		{
			CallHelper.Call(this.DragBegin, sender, e);
		}

		private bool mouseDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
		{
			// Doubling the offset halves the threshold. With a 4×4 drag size, a 2-pixel move on
			// either axis gives 4 ≥ 4 and starts a drag.
			return Math.Abs(currentMouseLocation.X - mouseDownLocation.X) * 2 >= _dragSize.Width ||
				Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) * 2 >= _dragSize.Height;
		}

		public event EventHandler DragBegin;

		public event EventHandler<ChainedMouseEventArgs> RightClick;

		public event DataEventHandler<(bool Checked, CancelEventArgs Args)> ButtonCheckedChanging;

		private void initComponent(IComponentAdapter component)
		{
			this.Component = component;
			// Captured on the constructing thread, because Throttle fires on a timer thread. The
			// callback posts back here when a context exists, and otherwise runs inline.
			var uiContext = SynchronizationContext.Current;
			_onComponentChanged = new Subject<Unit>();
			Cleanup.Add(_onComponentChanged);
			// A burst of change events closer together than 500 ms yields one refresh, 500 ms
			// after the last event.
			Cleanup.Add(_onComponentChanged.Throttle(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
				.Subscribe(_ =>
				{
					if (uiContext != null)
					{
						uiContext.Post(__ => onComponentChanged(), null);
					}
					else
					{
						onComponentChanged();
					}
				}));
			this.Component.IsActivatedChanged += component_IsComponentChanged;
			this.Component.ComponentChanged += component_IsComponentChanged;
			Cleanup.Add(Disposable.Create(() =>
			{
				this.Component.IsActivatedChanged -= component_IsComponentChanged;
				this.Component.ComponentChanged -= component_IsComponentChanged;
			}));
		}

		private void onComponentChanged()
		{
			// Layout is invalidated only on the first change until ValidateLayout clears the flag.
			// OnItemChanged is still raised on every throttled notification.
			if (!IsComponentChanged)
			{
				IsComponentChanged = true;
				this.InvalidateLayout();
			}
			OnItemChanged();
		}
	}
}
