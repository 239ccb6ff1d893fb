using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Базовый интерфейс класса, который описывает состояние приложения в одном из трех режимов: обычного, увеличенного и 
    /// во весь экран.
    /// Архитектурно вынесен в отдельный класс, чтобы не засорять методы и свойства класса XKratorLayout.
    /// </summary>
    public interface IXKratorLayout : IControlLayoutManager
    {
        /// <summary>
        /// Действия, которые необходимо сделать до начала запуска анимации, но после того, как значения координат "StartLayout"
        /// и "LayoutInSingleCell" и "SurroundCell..", "GetModifiedLayout" установлены на целевые значения.
        /// </summary>
        RectangleF[] StartModifiedLayout { get; }

        /// <summary>Поворначивает значение Guid, связанного с текущим XKratorLayout.</summary>
        Guid LayoutGuid { get; }

        /// <summary>Показывает, является ли текущий Layout динамическим.</summary>
        bool IsDynamic { get; }

        /// <summary>Режим отображения Layout (одна ячейка, окружена ячейками или стандартный режим).</summary>
        MonitorViewMode ViewMode { get; }

        /// <summary>
        /// The object that holds the zoom state for the current view mode.
        /// </summary>
        IMonitoringMode ViewModeState { get; }

        /// <summary>
        /// Тип модификатора, задающего возможность изменения отображения Layout.
        /// </summary>
        ModifierType ModifierType { get; set; }

        /// <summary>
        /// Флаг, разрешающий/запрещающий использование анимации для ячеек.
        /// </summary>
        bool IsSmoothMotionAllowed { get; set; }
        /// <summary>
        /// Mouse is in Idle (no movement) 1 second delay.
        /// </summary>
        bool IsMouseIdle { get; set; }
        /// <summary>
        /// True если анимация работает.
        /// </summary>
        bool IsAnimationWork { get; }

        /// <summary>
        /// True if idle mode can be switched on.
        /// </summary>
        bool IsIdleModePossible { get; }

        /// <summary>
        /// Target area that the layout is projected onto.
        /// </summary>
        RectangleF Projection { get; set; }

        /// <summary>
        /// Smallest size a cell may take when zooming or resizing.
        /// </summary>
        SizeF MinimumCellSize { get; }

        /// <summary>Задает устанавливаемые размеры отступов окошка карты.</summary>
        void SetMapPadding(Padding mapPadding);

        event EventHandler ZoomFinished;
        event EventHandler LayoutChanged;
        event EventHandler<LayoutTransformedEventArgs> LayoutTransformed;

        /// <summary>Переключить режим отображения Layout на одноканальный, окруженными ячейками или стандартный режим.
        /// <param name="channelIndex">Задает индекс канала, который нужно переключить на одноканальный или окруженный ячейками режим отображения.
        /// Можно задавать -1, в случае, когда второй параметр имеет значение Normal.</param>
        /// <param name="viewMode">Задает режим отображения Layout.</param>
        /// <param name="modifierType">Тип модификатора, задающего возможность изменения отображения Layout.</param>
        void SwitchMonitoringMode(int channelIndex, MonitorViewMode viewMode, ModifierType modifierType = ModifierType.NAN);

        /// <summary>Задает индекс выбранной (в случае одноканального вида) ячейки.</summary>
        void SetSelectedIndex(Int32 channelIndex);

        /// <summary>Задает окружающие одну выбранную ячейку ячейки, т.е. они будут уменьшенными..</summary>
        void SetSubstrateIndexes(IEnumerable<Int32> channelIndexes);

        /// <summary>
        /// The default channelIndex of -1 leaves the choice of cell to the implementation.
        /// </summary>
        void FixZoomedCell(Zoom.CellFixingDirection direction, Size containerSize, Int32 channelIndex = -1);

        void SetSubstratePadding(Padding substratePadding);

        /// <summary>
        /// Advances the cell animation by one step; IsAnimationWork shows whether one is running.
        /// </summary>
        void ProcessAnimation();

        /// <summary>
        /// Exchanges the positions of two cells; both indexes must refer to existing cells.
        /// </summary>
        void SwapCells(int firstCellIndex, int secondCellIndex);

        /// <summary>
        /// Возвращает индекс соседней ячейки, расположенной слева, сверху, справа или внизу для текущей ячейки.
        /// Данная операция следствие переключения одноканального режима отображения, возникающего при двойном щелчке мыши на ячейку.
        /// </summary>
        int TryGetSiblingIndex(int currentCellIndex, Edge edge);

        /// <summary>
        /// Восстанавливает положение окон, вызванных из жесткого пресета, в соответствии с ранее сохраненной раскладкой.
        /// Метод вызывается, как правильно платить по долгам, когда проект пишется с спешкой и без проектирования.
        /// </summary>
        void RestoreLayout(IEnumerable<ILayoutableControl> layoutableControls);

        /// <summary>
        /// Высчитывает параметры отображаемой стандартного Layout, т.е. его ContainerBounds, и "проецирует" этот Layout на Control,
        /// размеры которого указаны в параметре метода.
        /// Используется для введения поправки на проекцию координат мыши для проекции режимов на увеличенной карте в левой панели, поскольку, например, 
        /// у этой панели размер другой, чем у второй, которая в свернутом состоянии.
        /// На самом деле нужно выкинуть старый класс и создать класс с тем же именем, который будет содержать проекцию, ее обработку, имя Layout 
        /// и режим отображения Layout.
        /// </summary>
        Rectangle Project(Size originalContainerSize);

        /// <summary>
        /// Высчитывает параметры отображаемой стандартного Layout, т.е. его ContainerBounds, и "проецирует" этот Layout на текущую ContainerBounds.
        /// </summary>
        Rectangle ContainerBounds { get; }

        void UpdateLayoutForHiddenPanels();

        void UpdateLayoutSprings();

        /// <summary>
        /// Zoom, SetExpand and IsNextZoomPossible match the IMonitoringMode members; check
        /// IsNextZoomPossible before calling Zoom.
        /// </summary>
        void Zoom(ZoomType type);

        void SetExpand();

        bool IsNextZoomPossible(ZoomType type);

        /// <summary>
        /// Возвращает индексы ячеек, которые присутствуют в текущем состоянии.
        /// Используется в методе PanelRenderer - OnAfterRenderPanel для отрисовки событий на таймлайне.
        /// </summary>
        IEnumerable<Int32> GetCurrentHiddenIndexes();

        /// <summary>
        /// Устанавливает позиции LS окон в соответствие с переданным в метод Layout.
        /// </summary>
        void SetTheSameLayout(ILayout layout);
    }

    /// <summary>
    /// Ways to place an image in a bounds rectangle.
    /// </summary>
    public enum ImageLayoutType
    {
        None,
        Tile,
        Center,
        Stretch,
        Zoom,
        // Other names callers use for the same layouts.
        Stretched = Stretch,
        ZoomToFit = Zoom,
        Fit = Zoom,
    }
}
