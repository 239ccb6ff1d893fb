using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using System;

namespace DRAREREX.System.Video.Contracts.Controls.CameraSelector
{
    /// <summary>
    /// Интерфейс виджета выбора папки устройств записи.
    /// </summary>
    public interface IFolderSelectorView: IGraphicControl, ILayoutableControl, IUIAProviderSupport, IUIAObjectGuidSupport,
        IUIAHelpTextSupport, IMouseSupport, IMouseEvents
    {
        /// <summary>
        /// Выбранная папка устройств записи.
        /// </summary>
        IFolder SelectedFolder { get; }

        /// <summary>
        /// Флаг того, что выбрана подпапка.
        /// </summary>
        bool IsSubFolderSelected { get; }

        /// <summary>
        /// Доступность панели выбора папок.
        /// </summary>
        bool IsFolderSelectorAvailable { get; set; }

        /// <summary>
        /// Флаг того, что выпадающий список отображён.
        /// </summary>
        bool IsFolderSelectorDroppedDown { get; }

        /// <summary>
        /// Текст фильтрации отображаемых папок.
        /// </summary>
        string FilterText { get; set; }

        /// <summary>
        /// Событие изменения текста фильтрации.
        /// </summary>
        event DataEventHandler<bool> FilterTextChanged;

        /// <summary>
        /// Устанавливает фокус на поле ввода фильтра отображаемых папок.
        /// </summary>
        void FilterBoxRequestFocus();

        /// <summary>
        /// Флаг поля фильтра отображаемых папок видимо.
        /// </summary>
        bool IsVisibleFilterBox { get; }

        /// <summary>
        /// Границы поля фильтра отображаемых папок.
        /// </summary>
        Rectangle FilterBoxBounds { get; }

        /// <summary>
        /// Событие, возникающее при запросе выбора элемента коллекции.
        /// </summary>
        event EventHandler SelectItemRequest;

        /// <summary>
        /// Событие, возникающее при изменении выбранного элемента коллекции.
        /// </summary>
        event EventHandler SelectedFolderChanged;

        /// <summary>
        /// Событие, возникающее при показе/скрытии выпадающего списка.
        /// </summary>
        event EventHandler DropDownVisibleChanged;

        /// <summary>
        /// Производит проверку владения элемента управления.
        /// </summary>
        /// <param name="control">Проверяемый элемент управления.</param>
        /// <returns>Возвращает true если проверяемый элемент принадлежит управлению и false если нет.</returns>
        bool OwnsControl(IMouseSupport control);

        /// <summary>
        /// Коллекция папок устройств записи.
        /// </summary>
        IItemCollection Items { get; }

        /// <summary>
        /// Обновление устройств записи для отображения.
        /// </summary>
        void UpdateConstraints();

        /// <summary>
        /// Выбор бренда устройств записи для отображения.
        /// </summary>
        void SelectItem(IItem item);
    }
}
