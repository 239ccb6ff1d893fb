using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel
{
    /// <summary>
    /// Collapsible panel holding selectable items. Items can be reordered when CanChangeOrder is
    /// set, and the panel is expanded or collapsed by a drop-down button.
    /// </summary>
    public interface IRollupPanel: IWidget
    {
        /// <summary>
        /// Признак того, что необходимо отображать разделительную линию между элементами
        /// </summary>
        bool IsControlSeparatorDisplayed { get; set; }

        /// <summary>
        /// The event args carry a Handled flag, so a subscriber can take over the drop-down toggle
        /// instead of the panel doing it.
        /// </summary>
        event EventHandler<HandledButtonToggleEventArgs> DropDownClick;

        /// <summary>
        /// Raised with true when the panel expands and false when it collapses.
        /// </summary>
        event DataEventHandler<bool> PanelExpandedChanged;

        /// <summary>
        /// Carries the item that was moved; raised only when reordering is allowed.
        /// </summary>
        event DataEventHandler<IGraphicControl> ItemOrderChanged;

        /// <summary>
        /// Raised when the drop-down button width changes, so the layout that depends on
        /// ScrollPanelPadding can be recalculated.
        /// </summary>
        event EventHandler DropDownButtonWidthChanged;

        /// <summary>
        /// Признак того, что над элементами в панели можно производить изменение положения 
        /// </summary>
        bool CanChangeOrder { get; set; }

        /// <summary>
        /// Количество элементов в панели (доступных для скрытия)
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Ширина кнопки, по которой раскрывается/сворачивается панель 
        /// </summary>
        int DropDownButtonWidth { get; }

        /// <summary>
        /// Размеры отступов скроллируемой панели, вычисленные с учетом высоты кнопки, по которой раскрывается/сворачивается панель 
        /// </summary>
        Padding ScrollPanelPadding { get; }

        /// <summary>
        /// Получить индекс заданного элемента в панели.
        /// В случае, отсутствия указанного элемента в панели возвращается -1.
        /// </summary>
        int IndexOf(ISelectableItem control);

        /// <summary>
        /// Вставить заданный элемент в указанном индексе
        /// </summary>
        /// <param name="index">Индекс для вставки</param>
        /// <param name="control">Элемент</param>
        void Insert(int index, ISelectableItem control);

        /// <summary>
        /// Добавить коллекцию элементов в панель
        /// </summary>
        /// <param name="controls">Элемент</param>
        void AddRange(IList<ISelectableItem> controls);

        /// <summary>
        /// Удалить все элементы из панели
        /// </summary>
        void RemoveAll();

        /// <summary>
        /// Удалить и высвободить ресурсы всех элементов в панели
        /// </summary>
        void RemoveAndDisposeAll();

        /// <summary>
        /// Удалить конкретный элемент из панели
        /// </summary>
        void Remove(ISelectableItem control);

        /// <summary>
        /// Получить элемент по индексу.
        /// </summary>
        /// <param name="index">Индекс элемента в панели</param>
        /// <returns>Искомый элемент или null, если за границей списка элементов</returns>
        ISelectableItem GetControlAt(int index);

        /// <summary>
        /// Развернуть панель. 
        /// </summary>
        void Expand(IWidget owner = null);

        /// <summary>
        /// Свернуть панель
        /// </summary>
        void Collapse();

        /// <summary>
        /// Получить список элементов контейнера с учетом скроллинга
        /// </summary>
        /// <returns>список контролов</returns>
        IList<IGraphicControl> GetScrollableControls();
     }
}
