using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
   
    [Serializable]
    public class FormArrangement : SerializableObject, IFormArrangement
    {
        private ISystemMonitorController _systemMonitor;

        /// <summary>
        /// These names are the keys in stored data. Renaming one means older saved arrangements
        /// lose that value or fail to load.
        /// </summary>
        private const string ENTRY_FORM_KIND = "FormKind";
        private const string ENTRY_SCREEN_ID = "ScreenId";
        private const string ENTRY_WINDOW_STATE = "WindowState";
        private const string ENTRY_BOUNDS = "Bounds";
        private const string ENTRY_LAYOUT = "Layout";
        private const string ENTRY_DEFAULT_LAYOUT_ID = "DefaultLayoutId";
        private const string ENTRY_MAP_ARRANGEMENT_COLLECTION = "MapArrangementCollection";
        private const string ENTRY_TOP_PANEL_PINNED_STATE = "TopPanelPinnedState";
        /// <summary>
        /// Отвечает за состояние панели пагинации
        /// </summary>
        private const string ENTRY_LAYOUT_PAGING_ENABLED = "LayoutPagingEnabled";
        private const string ENTRY_SELECTED_ARCHIVES_COLLECTION = "SelectedArchivesCollection";

        private ISystemMonitorController systemMonitor
        {
            // Resolved on first use. Only the deserialization path for data without a ScreenId
            // needs it, so nothing else touches the service locator.
            get { return _systemMonitor ?? (_systemMonitor = ServiceLocator.GetInstance<ISystemMonitorController>()); }
        }

        #region IFormArrangement Members

        /// <summary>
        /// Тип формы. При смене формы ищем объект FormArrangement с данным типом.
        /// </summary>
        public ApplicationFormKind FormKind
        {
            get;
            set;
        }

        /// <summary>
        /// Номер экрана, на котором форма теперь.
        /// </summary>
        public string ScreenId
        {
            get;
            set;
        }

        /// <summary>
        /// Состояние формы. Состояние соответствует состоянию свойства System.Windows.Forms.Form.WindowState.
        /// </summary>
        public FormWindowState WindowState
        {
            get; set;
        }

        /// <summary>
        /// Прямоугольник, занимаемый формой.Экранные координаты.
        /// </summary>
        public RectangleF Bounds
        {
            get;
            set;
        }

        /// <summary>
        /// Текущая раскладка на форме
        /// </summary>
        public ILayout Layout
        {
            get;
            set;
        }

        /// <summary>
        /// Идентификатор раскладки по умолчанию
        /// </summary>
        public Guid DefaultLayoutId
        {
            get;
            set;
        }

        /// <summary>
        /// Расположение на форме карты
        /// </summary>
        public IMapArrangementCollection MapArrangementCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Состояние верхней панели
        /// </summary>
        public bool TopPanelPinnedState
        {
            get;
            set;
        }


        /// <summary>
        /// Переменная описывает состояние пагинации на текущей форме
        ///
        /// -1 - погинация на форме отключена
        /// 0 - пагинация выключена(количество элементов = количеству ячеек)
        /// 1 - пагинация включена(количество элементов не равно количеству ячеек)
        /// </summary>
        public int LayoutPagingActive
        {
            get;
            set;
        }
        
        
        public ISelectedArchivesCollection SelectedArchives { get; set; }
        
        #endregion

        #region Construction

        public FormArrangement()
        {
        }

        protected FormArrangement(SerializationInfo info, StreamingContext context) : base(info, context, VersionCheck.NotGreater)
        {
            // FormKind and WindowState are read with GetValue, so data missing either entry fails
            // to load. The later entries use TryGetValue with defaults.
            FormKind = info.GetValue<ApplicationFormKind>(ENTRY_FORM_KIND);
            
            WindowState = info.GetValue<FormWindowState>(ENTRY_WINDOW_STATE);

            ScreenId = info.TryGetValue(ENTRY_SCREEN_ID, string.Empty);
            // An empty or absent ScreenId with Bounds stored as a RectangleF is read as is. Otherwise
            // Bounds was stored as an absolute integer Rectangle, which is turned into a screen device name plus bounds
            // relative to that screen. If no screen matches, ScreenId stays empty and Bounds keeps
            // its default empty rectangle.
            if (string.IsNullOrEmpty(ScreenId))
            {
                var storedBounds = info.GetValue(ENTRY_BOUNDS, typeof(object));
                if (storedBounds is RectangleF)
                {
                    Bounds = (RectangleF)storedBounds;
                }
                else
                {
                    var absoluteBounds = (Rectangle)storedBounds;
                    var screen = systemMonitor.FindScreenForBounds(absoluteBounds);
                    if (screen != null)
                    {
                        ScreenId = screen.DeviceName;
                        Bounds = systemMonitor.GetRelativeBounds(screen.Bounds, absoluteBounds);
                    }
                }
            }
            else
            {
                // With a ScreenId present, Bounds is read as RectangleF, the form GetObjectData
                // writes.
                Bounds = info.GetValue<RectangleF>(ENTRY_BOUNDS);
            }

            Layout = info.TryGetValue<ILayout>(ENTRY_LAYOUT);
            DefaultLayoutId = info.TryGetValue<Guid>(ENTRY_DEFAULT_LAYOUT_ID);
            MapArrangementCollection = info.TryGetValue<IMapArrangementCollection>(ENTRY_MAP_ARRANGEMENT_COLLECTION);
            // A missing pinned state means pinned. A missing paging state reads as -1, paging
            // disabled on the form.
            TopPanelPinnedState = info.TryGetValue(ENTRY_TOP_PANEL_PINNED_STATE, true);
            LayoutPagingActive = info.TryGetValue(ENTRY_LAYOUT_PAGING_ENABLED, -1);
            SelectedArchives = info.TryGetValue<ISelectedArchivesCollection>(ENTRY_SELECTED_ARCHIVES_COLLECTION);
            
        }
        
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            
            info.AddValue(ENTRY_FORM_KIND, FormKind);
            info.AddValue(ENTRY_SCREEN_ID, ScreenId);
            info.AddValue(ENTRY_WINDOW_STATE, WindowState);
            info.AddValue(ENTRY_BOUNDS, Bounds);
            // Layout is written only when set. The reader uses TryGetValue for it, so a missing
            // entry reads back as null.
            if (Layout != null)
                info.AddValue(ENTRY_LAYOUT, Layout);
            info.AddValue(ENTRY_DEFAULT_LAYOUT_ID, DefaultLayoutId);
            info.AddValue(ENTRY_MAP_ARRANGEMENT_COLLECTION, MapArrangementCollection);
            info.AddValue(ENTRY_TOP_PANEL_PINNED_STATE, TopPanelPinnedState);
            // The key is LayoutPagingEnabled although the property is LayoutPagingActive. Keep the
            // key so stored values still load.
            info.AddValue(ENTRY_LAYOUT_PAGING_ENABLED, LayoutPagingActive);
            info.AddValue(ENTRY_SELECTED_ARCHIVES_COLLECTION,SelectedArchives);
        }

        #endregion

    }
}
