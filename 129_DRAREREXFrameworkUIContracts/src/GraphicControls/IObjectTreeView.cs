using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Объектное дерево видеокамер и детекторов.
    /// </summary>
    public interface IObjectTreeView : IWidget
    {
        /// <summary>
        /// Выбранные камеры
        /// </summary>
        IEnumerable<IItem> Items { get; }

        /// <summary>
        ///  Выбранное устройство
        /// </summary>
        IItem Selected { get; set; }

        /// <summary>
        /// В режиме просмотра полных размеров кадры (False) или по уменьшенным камкам? (True)
        /// </summary>
        bool IsThumbnailView { get; }

        /// <summary>
        /// UseTempLayout
        /// </summary>
        bool UseTempLayout { get; }

        /// <summary>
        /// Видно удаление в дереве
        /// </summary>
        bool IsDeleteLayoutMode { get; set; }

        /// <summary>
        /// Вид отображения камер
        /// </summary>
        ViewType ViewType { get; set; }

        /// <summary>
        /// Устанавливает режим отображения переключателей элементов дерева (только для объектного дерева
        /// в видеостене)
        /// </summary>
        /// <param name="isItemsCheckable">True - переключатели элементов видны; False - переключатели
        /// элементов невидимы</param>
        void SetItemsCheckable(bool isItemsCheckable);

        /// <summary>
        /// BindSelectedCameras
        /// </summary>
        void BindSelectedCameras(ObservableCollection<ICameraAdapter> selectedCameras);

        /// <summary>
        /// Собственно, инициализация дерева элементами
        /// </summary>
        /// <param name="folder">Корневая папка элементов</param>
        /// <param name="isItemsCheckable">Будут ли кнопки для выбора камер (используется для видеостены)</param>
        /// <param name="skipCommonDevices">Пропускаем общие устройства при инициализации</param>
        /// <param name="skipComponents">Пропускаем компоненты ACFA при инициализации</param>
        /// <param name="clear">Обнавлять в любом случае</param>
        /// <param name="initialSelectedCameras">Камеры, которые будут отмеченны как выбранные, сверху осортирваны. 
        /// Когда null - ничего не проставляем
        /// </param>
        Task InitTreeAsync(
            IFolder folder, 
            bool isItemsCheckable, 
            bool skipCommonDevices = false, 
            bool skipComponents = false, 
            bool clear = false,
            string[] initialSelectedCameras = null);

        /// <summary>
        /// Пересобирает дерево элементов, не меняя корневую папку
        /// </summary>
        /// <param name="clear">Обнавлять в любом случае</param>       
        /// <param name="initialSelectedCameras">Камеры, которые будут отмеченны как выбранные. 
        /// Когда null - ничего не проставляем
        /// </param>
        Task RebuildTreeAsync(bool clear = false, string[] initialSelectedCameras = null);

        /// <summary>
        /// UpdateCheckedCamera
        /// </summary>
        void UpdateCheckedCamera(ICameraAdapter camera);

        /// <summary>
        /// Происходит, когда пользователь выбрал корневой узел (имя пользователя либо
        /// имя клиента, либо папка, либо устройство)
        /// </summary>
        event DataEventHandler<object> ObjectSelected;

        /// <summary>
        /// Происходит, когда пользователь перетаскивает из объектного дерева элемент
        /// </summary>
        event System.EventHandler ItemDragBegin;

        /// <summary>
        /// Происходит, когда пользователь щёлкает по элементу объектного дерева
        /// </summary>
        event System.EventHandler ItemClick;

        /// <summary>
        /// CameraCheckedChanging
        /// </summary>
        event DataEventHandler<(ICameraAdapter camera, bool check, System.ComponentModel.CancelEventArgs)> CameraCheckedChanging;

        /// <summary>
        /// CameraCheckedChanged
        /// </summary>
        event KeyValueDataEventHandler<ICameraAdapter, bool> CameraCheckedChanged;
    }
}
