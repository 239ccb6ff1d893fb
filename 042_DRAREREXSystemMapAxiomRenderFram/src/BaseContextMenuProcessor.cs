using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Базовый класс для реализации прорцессоров контекстных меню.
	/// </summary>
	public abstract class BaseContextMenuProcessor : IBaseContextMenuProcessor
	{
		public const int LAYOUT_MENU_OFFSET_X = 8;
		private readonly List<Tuple<IMenuItem, EventHandler>> _handlers = new List<Tuple<IMenuItem, EventHandler>>();
		/// <summary>
		/// Контекстное меню.
		/// </summary>
		public IContextMenu Menu { get; set; }

		/// <summary>
		/// Фабрика графических элементов.
		/// </summary>
		protected IUIControlsFactory ControlsFactory { get; }

		/// <summary>
		/// Монитор карты, на котором выводятся контекстные меню.
		/// </summary>
		protected IVideoMonitorView VideoMonitorView { get; }

		/// <inheritdoc />
		public bool IsEditMode { get; set; }

		/// <summary>
		/// Конструктор.
		/// </summary>
		protected BaseContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView,
			IUIControlsFactory controlsFactory)
		{
			Menu = Guard.ArgumentNotNull(contextMenu, nameof(contextMenu));
			Menu.ItemsChanged += menu_ItemsChanged;
			Menu.VisibleChanged += onMenuVisibilityChanged;
			ControlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
			VideoMonitorView = Guard.ArgumentNotNull(videoMonitorView, nameof(videoMonitorView));
		}

		private void menu_ItemsChanged(object sender, EventArgs e)
		{
			var menuSize = Menu.PreferredSize;
			var menuLocation = Menu.Location;
			var viewPortSize = Menu.Parent.ClientSize;
			// Shifts the menu back inside the parent's client area when new items make it overflow
			// the right or bottom edge; a menu larger than the area ends up at a negative
			// coordinate.
			var x = menuLocation.X + menuSize.Width > viewPortSize.Width
				? viewPortSize.Width - menuSize.Width
				: menuLocation.X;
			var y = menuLocation.Y + menuSize.Height > viewPortSize.Height
				? viewPortSize.Height - menuSize.Height
				: menuLocation.Y;
			Menu.Location = new Point(x, y);
		}

		private void onMenuVisibilityChanged(object sender, EventArgs e)
		{
			// Items are disposed whenever the menu hides, so they have to be created again on
			// every show.
			if (!Menu.IsVisible)
			{
				destroyMenuItems();
			}
		}

		/// <inheritdoc cref="IContextMenu"/>
		public abstract void CreateMenuItems(IList<IMenuItem> menuItems);

		/// <summary>
		/// Обновить содержимое, если контекстное меню в данный момент отображается.
		/// </summary>
		protected virtual void RefillContextMenuIfVisible()
		{
			if (Menu.IsVisible)
			{
				// Old items are destroyed first so their click handlers are detached before the
				// new set subscribes.
				destroyMenuItems();
				FillContextMenu();
			}
		}

		/// <summary>
		/// Наполнить контекстное меню пунктами.
		/// </summary>
		/// <param name="items">Пункты меню. Если не указывать, то пункты будут созданы</param>
		protected void FillContextMenu(IEnumerable<IMenuItem> items = null)
		{
			// With no items given, the abstract CreateMenuItems builds a fresh list on every call.
			foreach (var menuItem in items ?? createMenuItems())
			{
				Menu.Add(menuItem);
			}
		}

		/// <summary>
        /// Создание пунктов меню.
        /// </summary>
		/// <returns>Набор пунктов меню.</returns>
        private IEnumerable<IMenuItem> createMenuItems()
        {
            var items = new List<IMenuItem>();
            CreateMenuItems(items);
            return items;
        }

		/// <summary>
		/// Отписка элементов меню от событий.
		/// </summary>
		private void unsubscribeFromMenuItems()
		{
			// Each stored pair is the item and the exact delegate added to it, which is the only
			// way to remove a lambda subscription.
			_handlers.ForEach(t => t.Item1.Click -= t.Item2);
			_handlers.Clear();
		}

		/// <summary>
		/// Создание простого пункта меню.
		/// </summary>
		/// <param name="name">Наименование пункта.</param>
		/// <param name="parent">Родительский пункт меню.</param>
		/// <returns>Пункт меню.</returns>
		protected IMenuItem CreateMenuItem(string name, IMenuItem parent = null)
		{
			return CreateMenuItem(name, null, parent);
		}

		/// <summary>
		/// Создание простого пункта меню с действием.
		/// </summary>
		/// <param name="name">Наименование пункта.</param>
		/// <param name="handler">Действие при выборе пункта.</param>
		/// <param name="parent">Родительский пункт меню.</param>
		/// <param name="tag">Данные, ассоциированные с пунктом.</param>
		/// <returns>Пункт меню.</returns>
		public IMenuItem CreateMenuItem(string name, Action<IMenuItem> handler, IMenuItem parent = null, object tag = null)
		{
			var menuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", String.Empty, parent, name);
			menuItem.Tag = tag;
			if (null != parent)
			{
				parent.AddChild(menuItem);
			}
			if (null != handler)
			{   
				// Создаем делегат, вызывающий нужный обработчик; при удалении элемента управления помимо 
				// отписки от его событий необходимо также отписать обработчики от кнопок, для этого сохраняем 
				// созданные обработчики.
				EventHandler handlerMethod = (o, e) => handler(o as IMenuItem);
				// The handler is recorded before subscribing so that destroyMenuItems can detach
				// everything it subscribed.
				_handlers.Add(Tuple.Create(menuItem, handlerMethod));
				menuItem.Click += handlerMethod;
			}
			return menuItem;
		}

		/// <summary>
		/// Отобразить контекстное меню.
		/// </summary>
		/// <param name="location">Позиция курсора в клиентской области <see cref="VideoMonitorView"/> карты.</param>
		/// <param name="rootPane">Монитор видео, на котором будет работаь контекстное меню (в том числе отрисовываться).</param>
		/// <param name="maximumSize">Максимальный размер контекстного меню. Если не указывать, то будет использован размер <paramref name="rootPane"/>.</param>
		protected void ShowContextMenu(Point location, IBaseRootPane rootPane, Size? maximumSize = null)
		{
			var pos = VideoMonitorView.ClientPointToRoot(location);
			// The menu opens a fixed number of pixels left of the cursor.
			pos.X -= LAYOUT_MENU_OFFSET_X; // Смешение влево.
			Menu.Location = pos;
			// Without an explicit size the menu is bounded by the root pane's client area.
			Menu.MaximumSize = maximumSize ?? rootPane.ClientSize;
			Menu.Show();
		}

		/// <summary>
		/// Освободить элементы контекстного меню.
		/// </summary>
		private void destroyMenuItems()
		{
			// Handlers are detached before the items are disposed and the menu cleared.
			unsubscribeFromMenuItems();
			foreach (var item in Menu.Items)
			{
				item.Dispose();
			}
			Menu.Clear();
		}

		/// <summary>
		/// Fills an item's submenu with one item per equipment component: its name shown, its id as the item's tag.
		/// </summary>
		protected void fillEquipmentSubMenu(IMenuItem parent, Action<IMenuItem> handler, IEnumerable<DRAREREX.BusinessLayer.Contracts.Domain.Component.IEquipmentComponent> components)
		{
			foreach (var component in components)
			{
				CreateMenuItem(component.Identity.DisplayName, handler, parent, component.Identity.Name);
			}
		}
	}
}
