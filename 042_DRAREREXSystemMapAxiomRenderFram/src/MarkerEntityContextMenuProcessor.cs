using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Контекстное меню для маркеров
    /// </summary>
    public partial class MarkerEntityContextMenuProcessor : BaseContextMenuProcessor, IMarkerEntityContextMenuProcessor
    {
        /// <summary>
        /// Событие, возникающее после нажатия кнопки "Удалить"
        /// </summary>
        public event DataEventHandler<string> RequestToRemove;

        /// <summary>
        /// Имя компонента маркера, вызвавшего меню
        /// </summary>
        protected string CurrentComponentName { get; set; }

        /// <summary>
        /// Clears CurrentComponentName whenever the menu becomes hidden, so a later click never
        /// acts on the marker from an earlier menu.
        /// </summary>
        public MarkerEntityContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory) : 
            base(contextMenu, videoMonitorView, controlsFactory)
        {
            Menu.VisibleChanged += contextMenu_VisibleChanged;
        }

        /// <summary>
        /// Показать контекстное для маркера.
        /// При вызове данного метода в <see cref="CurrentComponentName"/> сохраняется componentName, до вызова метода <see cref="IGraphicControl.VisibleChanged"/> для меню
        /// </summary>
        /// <param name="componentName">Компонент для которого вызвано контекстное меню маркера</param>
        /// <param name="location">Локация для вызова</param>
        public void Show(string componentName, Point location)
        {
            Show(componentName, location, null);
        }

        /// <summary>
        /// Does nothing, not even storing the name, when the view has no root pane. The name is
        /// stored before the menu is filled, so item handlers see the new marker.
        /// </summary>
        public void Show(string componentName, Point location, IEnumerable<IMenuItem> items)
        {
            var rootPane = VideoMonitorView.GetRootPane();
            if (rootPane == null)
            {
                return;
            }

            CurrentComponentName = componentName;
            UnsubscribeFromMenuItems();
            FillContextMenu(items);
            SubscribeToMenuItems();
            ShowContextMenu(location, rootPane);
        }

        public override void CreateMenuItems(IList<IMenuItem> menuItems)
        {
            // Removal is offered only in edit mode; outside it the base menu adds no items.
            if (IsEditMode)
            {
                menuItems.Add(CreateMenuItem(StringResources.MenuItem_RemoveMarkerFromMap, removeMarker_Click));
            }
        }


        private void contextMenu_VisibleChanged(object sender, EventArgs e)
        {
            if (!Menu.IsVisible)
            {
                //при закрытии меню очищаем имя компонента чтобы в нем не осталось имени предыдущего компонента
                CurrentComponentName = string.Empty;
            }
        }

        private void removeMarker_Click(IMenuItem item)
        {
            // Guards against clicks that arrive after the menu closed and the name was cleared.
            if (!string.IsNullOrEmpty(CurrentComponentName))
            {
                RequestToRemove.Call(this, CurrentComponentName);
            }
        }
    }
}
