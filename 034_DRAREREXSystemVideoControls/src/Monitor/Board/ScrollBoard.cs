using DRAREREX.Framework.Utility.CustomUIA;
namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

    public class ScrollBoard : BaseBoard, IScrollBoard
    {
        /// <summary>
        /// Затраты на ширину элемента
        /// </summary>
        private const Int32 ELEMENT_HORIZONTAL_PADDING = 15;

        /// <summary>
        /// Время ожидания второго клика в мс
        /// </summary>
        private const Int32 WAIT_DOUBLE_CLICK_MS = 250;

        /// <summary>
        /// Кликнутый элемент
        /// </summary>
        private IGraphicControl _clickedElement;

        /// <summary>
        /// Таймер отслеживания комбинации одинарный клик + двойной
        /// </summary>
        private readonly Timer _objectClickedTimer;

        /// <summary>
        /// Панель для элементов
        /// </summary>
        protected readonly IScrollPanel Panel;

        /// <summary>
        /// Фабрика для создания элементов
        /// </summary>
        protected readonly IGraphicControlsFactory ControlsFactory;

        /// <summary>
        /// Создает экземпляр объекта класса
        /// </summary>
        /// <param name="skinId">Id скина</param>
        /// <param name="renderer">Рендерер</param>
        /// <param name="controlsFactory">Фабрика</param>
        protected ScrollBoard(String skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(skinId, renderer, controlsFactory)
        {
            ControlsFactory = controlsFactory.ArgumentNotNull("controlsFactory");

            // стиль доски
            Style = new ScrollBoardStyle();

            Panel = ControlsFactory.CreateScrollPanelWithBar("{D20C44B8-3EFC-4208-8243-BF0377228136}");
            // Single column until updateAppearance turns on multiple columns for ImageView.
            Panel.IsMultipleColumnsSupported = false;
            Panel.SizeChanged += panel_SizeChanged;
            Controls.Add(Panel);

            // расставляем графические контролы по краям доски
            SpringLayout.SetConstraint(
                Edge.Left,
                Panel,
                0,
                Edge.Left,
                this);
            SpringLayout.SetConstraint(
                Edge.Top,
                Panel,
                -5,
                Edge.Top,
                this);
            SpringLayout.SetConstraint(
                Edge.Right,
                Panel,
                -5,
                Edge.Right,
                this);
            SpringLayout.SetConstraint(
                Edge.Bottom,
                Panel,
                5,
                Edge.Bottom,
                this);

            // A single click is held for 250 ms. If a double click comes in that time, only
            // ElementDoubleClicked is raised; otherwise the tick raises ElementClicked.
            _objectClickedTimer = new Timer
            {
                Interval = WAIT_DOUBLE_CLICK_MS
            };
            _objectClickedTimer.Tick += objectClickedTimer_Tick;
        }

        /// <summary>
        /// Событие изменения списка основных (видимых) элементов доски
        /// </summary>
        public event DataEventHandler<IEnumerable<IGraphicControl>> VisibleElementsChanged
        {
            add { Panel.ControlVisibilityChanged += value; }
            remove { Panel.ControlVisibilityChanged -= value; }
        }

        /// <summary>
        /// Всего элементов на доске
        /// </summary>
        public Int32 Count
        {
            get { return Panel.Count; }
        }

        /// <summary>
        /// Возвращает Visible/Invisible элемент (или его часть) на доске?
        /// По умолчанию проверяется не часть элемента!
        /// </summary>
        /// <param name="element">Элемент</param>
        /// <param name="allowPartialView">Разрешить частичную видимость?</param>
        /// <returns>В поле зрения?</returns>
        public Boolean IsElementVisible(IGraphicControl element, Boolean allowPartialView = false)
        {
            return Panel.IsControlVisible(element, allowPartialView);
        }

        /// <summary>
        /// Событие по одинарному клику на элементе
        /// </summary>
        public event DataEventHandler<IGraphicControl> ElementClicked;

        /// <summary>
        /// Событие по двойному клику на элементе
        /// </summary>
        public event DataEventHandler<IGraphicControl> ElementDoubleClicked;

        /// <summary>
        /// Стили доски
        /// </summary>
        public ScrollBoardStyle Style { get; set; }

        /// <summary>
        ///     Возвращает Перематываемые элементы (например, для перебора) 
        /// </summary>
        public IList<IGraphicControl> ScrollableElements
        {
            get { return Panel.ScrollableControls; }
        }

        /// <summary>
        /// Очистка ресурсов
        /// </summary>
        public override void Dispose()
        {
            // The timer goes first so no tick reaches the board after disposal.
            _objectClickedTimer?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Удаляет все элементы
        /// </summary>
        public void RemoveAll()
        {
            // Handlers are detached while the elements are still in the panel; after removal the
            // panel list can no longer reach them.
            clear();
            Panel.RemoveAll();
        }

        /// <summary>
        /// Удаляет и уничтожает все элементы
        /// </summary>
        public void RemoveAndDisposeAll()
        {
            clear();
            Panel.RemoveAndDisposeAll();
        }

        /// <summary>
        /// Выполняет возвращение к началу списка элементов
        /// </summary>
        public void ScrollToTop()
        {
            // Pending layout is applied first so the scroll works with current sizes.
            this.ValidateLayout();
            Panel.ScrollToTop();
        }

        /// <summary>
        /// Возвращает возможность совершить возвращение к началу контейнера (не потребуется скроллинг)
        /// </summary>
        public Boolean CanScrollUp()
        {
            return Panel.CanScrollUp();
        }

        /// <summary>
        /// Возвращает возможность совершить переход к концу контейнера (не потребуется скроллинг)
        /// </summary>
        public Boolean CanScrollDown()
        {
            return Panel.CanScrollDown();
        }

        /// <summary>
        /// Switches the state.
        /// </summary>
        /// <param name="newState">The new state.</param>
        public override void SwitchState(BoardViewState newState)
        {
            base.SwitchState(newState);
            // The element size and column mode depend on ViewState, so they are recomputed after
            // the base switch.
            updateAppearance();
        }

        /// <summary>
        /// Удаляет элемент с доски
        /// </summary>
        /// <param name="element">Элемент</param>
        public virtual void RemoveElement(IGraphicControl element)
        {
            // The handlers are detached first so a removed element cannot raise board click
            // events.
            element.MouseClick -= element_MouseClick;
            element.MouseDoubleClick -= element_MouseDoubleClick;
            Panel.Remove(element);
        }

        /// <summary>
        /// Удаляет элементы с доски
        /// </summary>
        /// <param name="elements">Элементы</param>
        public virtual void RemoveElements(IEnumerable<IGraphicControl> elements)
        {
            foreach (var control in elements)
            {
                control.MouseClick -= element_MouseClick;
                control.MouseDoubleClick -= element_MouseDoubleClick;
            }

            Panel.Remove(elements);
        }

        /// <summary>
        /// Удаляет элемент с доски по его индексу
        /// </summary>
        /// <param name="index">Индекс</param>
        public void RemoveElementByIndex(Int32 index)
        {
            RemoveElement(Panel.GetControlAt(index));
        }

        /// <summary>
        /// Перемещает элемент
        /// </summary>
        /// <param name="oldIndex">Старый индекс</param>
        /// <param name="newIndex">Новый индекс</param>
        public void MoveElementByIndex(Int32 oldIndex, Int32 newIndex)
        {
            Panel.Move(oldIndex, newIndex);
        }

        /// <summary>
        /// Вставляет элемент на доску
        /// </summary>
        /// <param name="index">Индекс вставки</param>
        /// <param name="element">Элемент</param>
        public void InsertElement(Int32 index, IGraphicControl element)
        {
            // Every element is placed on the video-elements layer and limited to that layer alone.
            element.Layer = ControlsFactory.LayerFactory.GetVideoElementsLayer();
            element.PossibleLayers = new List<IGraphicControlLayer>
            {
                ControlsFactory.LayerFactory.GetVideoElementsLayer()
            };
            // Each add or insert subscribes the handlers once, so an element added twice without
            // removal would raise click events twice.
            element.MouseClick += element_MouseClick;
            element.MouseDoubleClick += element_MouseDoubleClick;

            Panel.Insert(index, element);
        }

        /// <summary>
        /// Вставить коллекцию элементов
        /// </summary>
        /// <param name="index">Индекс</param>
        /// <param name="controls">Коллекция</param>
        public void InsertRange(Int32 index, IEnumerable<IGraphicControl> controls)
        {
            foreach (var control in controls)
            {
                control.Layer = ControlsFactory.LayerFactory.GetVideoElementsLayer();
                control.PossibleLayers = new List<IGraphicControlLayer>
                {
                    ControlsFactory.LayerFactory.GetVideoElementsLayer()
                };
                control.MouseClick += element_MouseClick;
                control.MouseDoubleClick += element_MouseDoubleClick;

                // The index moves forward after each insert, so the collection keeps its order:
                // inserting three at index 2 puts them at 2, 3 and 4.
                Panel.Insert(index++, control);
            }
        }

        /// <summary>
        /// Добавляет элемент на доску
        /// </summary>
        /// <param name="element">Элемент</param>
        public virtual void AddElement(IGraphicControl element)
        {
            AddRange(new[] { element });
        }

        /// <summary>
        /// Добавляет коллекцию элементов на доску
        /// </summary>
        /// <param name="controls">Коллекция элементов</param>
        public void AddRange(IEnumerable<IGraphicControl> controls)
        {
            // The handlers are attached before the panel receives the controls. The sequence is
            // enumerated twice, so it should give the same elements each time.
            foreach (var element in controls)
            {
                element.Layer = ControlsFactory.LayerFactory.GetVideoElementsLayer();
                element.PossibleLayers = new List<IGraphicControlLayer>
                {
                    ControlsFactory.LayerFactory.GetVideoElementsLayer()
                };
                element.MouseClick += element_MouseClick;
                element.MouseDoubleClick += element_MouseDoubleClick;
            }
            Panel.AddRange(controls);
        }

        /// <summary>
        /// Находит контрол по предикату поиска
        /// </summary>
        /// <param name="match">Предикат поиска</param>
        /// <returns>Контрол</returns>
        public IGraphicControl FindControl(Predicate<IGraphicControl> match)
        {
            return Panel.FindControl(match);
        }

        /// <summary>
        /// Возвращает контрол по индексу
        /// </summary>
        /// <param name="index">Индекс контрола</param>
        /// <returns>Контрол</returns>
        public IGraphicControl GetControlByIndex(Int32 index)
        {
            return Panel.GetControlAt(index);
        }

        /// <summary>
        /// Прокрутить контролы к указанному контролу
        /// </summary>
        /// <param name="control">Контрол, к которому нужно прокрутить</param>
        /// <param name="withAnimation">Flag to use animation</param>
        public void ScrollToElement(IGraphicControl control, Boolean withAnimation)
        {
            // скроллим к элементу, только если он не видим уже на панели
            if (!Panel.IsControlVisible(control))
            {
                Panel.ScrollToElement(control, withAnimation);
            }
        }

        protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
        {
            // A double click on a child of the panel is marked as trapped; a double click on empty
            // board space is not.
            e.Trapped = Panel.GetChildAtPoint(e.Location) != null;

            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Возвращает высоту текущего элемента
        /// </summary>
        /// <returns>Высота</returns>
        private Int32 getCurrentElementHeight()
        {
            Int32 height;

            switch (ViewState)
            {
                case BoardViewState.SmallView:
                    height = Style.TextModeElementHeight;
                    break;
                case BoardViewState.MediumView:
                    height = Style.TextAndImageModeElementHeight;
                    break;
                // ImageView and any other state not listed use the image height.
                default:
                    height = Style.ImageModeElementHeight;
                    break;
            }

            return height;
        }

        /// <summary>
        /// Обновляет вид
        /// </summary>
        private void updateAppearance()
        {
            var height = getCurrentElementHeight();
            Panel.IsMultipleColumnsSupported = ViewState == BoardViewState.ImageView;
            // In ImageView the elements are square tiles of the image height, in several columns.
            // Other modes use full-width rows: a 400 px wide panel gives rows 385 px wide (400 -
            // 15).
            Panel.ControlSize = ViewState == BoardViewState.ImageView
                ? new Size(height, height)
                : new Size(Panel.Width - ELEMENT_HORIZONTAL_PADDING, height);
        }

        /// <summary>
        /// Очищает события на всех элементах
        /// </summary>
        private void clear()
        {
            // A buffered copy is walked so the panel's list is not read while the removal below
            // runs.
            var items = CollectionHelper.CreateBufferedIterator(Panel.ScrollableControls);

            foreach (var control in items)
            {
                control.MouseClick -= element_MouseClick;
                control.MouseDoubleClick -= element_MouseDoubleClick;
            }
        }

        /// <summary>
        /// Изменился размер панели
        /// </summary>
        private void panel_SizeChanged(Object sender, EventArgs e)
        {
            // The row width comes from the panel width, so a resize must recompute the element
            // size.
            updateAppearance();
        }

        /// <summary>
        /// Нажатие на элемент доски (или нажатие по элементу после одинарного клика)
        /// </summary>
        private void element_MouseClick(Object sender, MouseEventArgs e)
        {
            var control = sender as IGraphicControl;
            if (control == null)
            {
                return;
            }

            // A second click before the tick restarts the wait and replaces the stored element, so
            // only the last clicked element is reported.
            _clickedElement = control;
            _objectClickedTimer.Start();
        }

        /// <summary>
        /// Двойной клик на элементе
        /// </summary>
        private void element_MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            var control = sender as IGraphicControl;
            if (control == null)
            {
                return;
            }

            // The stored click is cleared and the timer stopped before raising the event, so the
            // first click of the pair never comes through as a single click.
            _clickedElement = null;
            _objectClickedTimer.Stop();
            this.Call(ElementDoubleClicked, control);
        }

        /// <summary>
        /// Истек таймаут на ожидание второго клика (сработает обработчик одинарного клика)
        /// </summary>
        private void objectClickedTimer_Tick(Object sender, EventArgs e)
        {
            // The timer is stopped first so it fires once per click; clearing the element
            // afterwards makes a later tick with nothing stored do nothing.
            _objectClickedTimer.Stop();
            if (_clickedElement == null)
            {
                return;
            }

            this.Call(ElementClicked, _clickedElement);
            _clickedElement = null;
        }
    }
}
