/*
 * Builds a vertical stack inside a widget: a header button with a remove button pinned to its
 * right edge, then one row per added parameter view, then an add-parameter button, all chained top
 * to bottom by a SpringLayout. The widget height is recomputed from those parts whenever a skin is
 * applied, a parameter view resizes, a view is added or the add button is shown or hidden, and
 * each recomputation raises HeightChanged. Clicking the add button surfaces as
 * ShowParameterListRequested, and ShowParameterList fills the upward drop-down menu with the
 * parameters passed to it. Picking a menu item raises AddParameterRequested with that item's Type,
 * and AddParameterView appends a row and rebuilds the layout chain.
 */
namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;

    using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Combobox;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Представляет сущность для отображения представлений параметров. 
    /// </summary>
    public class CriterionView : Widget.Widget, ICriterionView
    {
        #region Fields
        
        /// <summary>
        /// Skin id passed to the factory for the remove button that sits inside the header.
        /// </summary>
        public const string REMOVE_CRITERION_BUTTON_SKIN_ID = "{211860FD-CC47-448E-B86D-3C8F0D50BDCE}";
        
        /// <summary>
        /// Skin id passed to the factory for the add-parameter button at the bottom of the stack.
        /// </summary>
        public const string ADD_PARAMETER_BUTTON_SKIN_ID = "{9D536FC8-FD85-4116-86CC-C284E64BF557}";

        /// <summary>
        /// Идентификатор скина контекстного меню.
        /// </summary>
        private const string CONTEXT_MENU_SKIN_ID = "{9A464A93-B02E-43EC-981C-C1FB61D8CBE3}";

        /// <summary>
        /// Ширина контекстного меню.
        /// </summary>
        private const int WIDTH_OF_CONTEXT_MENU = 300;

        /// <summary>
        /// Максимальная высота меню выбора параметров.
        /// </summary>
        private const int MAXIMUM_MENU_HEIGHT = 300;

        /// <summary>
        /// Фонова кнопка представления параметра.
        /// </summary>
        private readonly ICompositeBackgroundButton _headerButton;
        
        /// <summary>
        /// Кнопка удаления критерия.
        /// </summary>
        private readonly ISimpleButton _removeCriterionButton;

        /// <summary>
        /// Кнопка добавления параметра.
        /// </summary>
        private readonly ICompositeBackgroundButton _addParameterButton;

        /// <summary>
        /// Контекстное меню выбора параметров.
        /// </summary>
        private IComboboxMenu _comboboxMenu;

        /// <summary>
        /// Список вью параметров.
        /// </summary>
        private readonly IList<IParameterView> _parameterList;

        /// <summary>
        /// Менеджер позиционирования.
        /// </summary>
        private readonly SpringLayout _layout;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CriterionView"/>. 
        /// </summary>
        /// <param name="headerSkinId">Skin id фоновой кнопки.</param>
        /// <param name="headerText">Текст заголовка.</param>
        /// <param name="headerToolTipText">Текст подсказки заголовка.</param>
        /// <param name="factory">Фабрика графических контролов.</param>
        /// <param name="renderer">Отрисовщик.</param>
        /// <param name="layerFactory">Фабрика слоев <see cref="IGraphicControlLayerFactory"/>.</param>
        public CriterionView(
            string headerSkinId,
            string headerText,
            string headerToolTipText,
            IUIControlsFactory factory,
            IGraphicControlRenderer renderer,
            IGraphicControlLayerFactory layerFactory) : base(renderer, layerFactory)
        {
            // The same SpringLayout is set as the widget layout and kept in a field, so
            // setConstraints can discard and rebuild its rules later.
            Layout = _layout = new SpringLayout();

            _headerButton = factory.CreateCompositeBackgroundButton(headerSkinId);
            _headerButton.Text = headerText;
            _headerButton.ToolTipInfo.Title = headerText;
            _headerButton.ToolTipInfo.Text = headerToolTipText;
            // updateHeight reads the header's current Height, so the widget height is recomputed
            // after the skin is applied.
            _headerButton.SkinApplied += headerButton_SkinApplied;

            Controls.Add(_headerButton);

            _removeCriterionButton = factory.CreateSimpleButton(REMOVE_CRITERION_BUTTON_SKIN_ID);
            _headerButton.Controls.Add(_removeCriterionButton);
            // The header gets its own SpringLayout, separate from _layout, so DiscardConstraints
            // in setConstraints never drops the remove button's placement.
            var layout = new SpringLayout();
            _headerButton.Layout = layout;
            layout.SetConstraint(Edge.VerticalCenter, _removeCriterionButton, 0, Edge.VerticalCenter, _headerButton);
            // The remove button is centred vertically in the header, with its right edge 15 units
            // inside the header's right edge.
            layout.SetConstraint(Edge.Right, _removeCriterionButton, -15, Edge.Right, _headerButton);

            _addParameterButton = factory.CreateCompositeBackgroundButton(ADD_PARAMETER_BUTTON_SKIN_ID);
            // The add button reuses the header handler because its height is also part of the sum
            // in updateHeight.
            _addParameterButton.SkinApplied += headerButton_SkinApplied;
            _addParameterButton.SizeChanged += addParameterButton_SizeChanged;
            _addParameterButton.IsEnabled = true;
            Controls.Add(_addParameterButton);

            // The menu is created after _addParameterButton because it is attached as
            // RelatedControl and DropDownControl; earlier, both would be null.
            createParametersMenuList(factory);

            // The list must exist before setConstraints and updateHeight, which both read it.
            _parameterList = new List<IParameterView>();

            setConstraints();
            updateHeight();
        }
        
        #endregion

        /// <summary>
        /// Освобождает все ресурсы, используемые контролом.
        /// </summary>
        public override void Dispose()
        {
            // The menu is never added to Controls here, so it is unsubscribed and disposed
            // explicitly before the base disposal.
            _comboboxMenu.ItemSelected -= comboboxMenu_ItemSelected;
            _comboboxMenu.VisibleChanged -= comboboxMenu_VisibleChanged;

            _comboboxMenu.Dispose();

            base.Dispose();
        }

        #region Implementation of ICriterionView

        /// <summary>
        /// Событие запроса удаления критерия.
        /// </summary>
        public event EventHandler RemoveRequested
        {
            // There is no backing delegate: subscribers attach straight to the remove button's
            // Click, so the sender they receive is the button, not this view.
            add { _removeCriterionButton.Click += value; }
            remove { _removeCriterionButton.Click -= value; }
        }

        /// <summary>
        /// Событие добавление параметра к данному критерию.
        /// </summary>
        public event DataEventHandler<Type> AddParameterRequested;

        /// <summary>
        /// Событие запроса показа  списка параметров.
        /// </summary>
        public event EventHandler ShowParameterListRequested
        {
            // Same forwarding as RemoveRequested, but to the add button's Click.
            add { _addParameterButton.Click += value; }
            remove { _addParameterButton.Click -= value; }
        }

        /// <summary>
        /// Событие изменения высоты CriterionView.
        /// </summary>
        public event EventHandler HeightChanged;

        /// <summary>
        /// Доступны ли новые параметра.
        /// </summary>
        public bool IsNewParametersAvailable
        {
            get
            {
                return _addParameterButton.IsVisible;
            }

            set
            {
                // Hiding the button only drops its height from the total in updateHeight; its
                // layout constraints stay in place.
                _addParameterButton.IsVisible = value;
                updateHeight();
            }
        }

        /// <summary>
        /// Отобразить список параметров.
        /// </summary>
        /// <param name="parameters">Параметры, которые можно отобразить.</param>
        public void ShowParameterList(IEnumerable<KeyValuePair<Type, string>> parameters)
        {
            // While the menu is closed the passed parameters are ignored and nothing is stored.
            if (_comboboxMenu.IsVisible)
            {
                 // Items are keyed by Type, which comboboxMenu_ItemSelected casts back from the
                 // selected item's Tag; ToDictionary throws if the same Type appears twice.
                 var items = parameters
                    .ToDictionary(pair => (object)pair.Key, pair => pair.Value);

                 _comboboxMenu.UpdateItems(items);
            }
        }

        /// <summary>
        /// Добавляет вью параметра.
        /// </summary>
        /// <param name="view"><see cref="IParameterView"/>.</param>
        public void AddParameterView(IParameterView view)
        {
            // Subscribing means any later resize of this view recomputes the widget height.
            view.SizeChanged += view_SizeChanged;

            _parameterList.Add(view);
            // The view takes the widget's Layer as it is at the moment of adding.
            view.Layer = Layer;
            Controls.Add(view);

            // The whole chain is rebuilt so the new view slots in between the previous last row
            // and the add button.
            setConstraints();
            updateHeight();
        }

        #endregion

        #region Event Handlers

        private void comboboxMenu_VisibleChanged(object sender, EventArgs e)
        {
            // The add button reflects the menu's visibility: Pressed while the menu is open, Idle
            // once it closes.
            _addParameterButton.State = _comboboxMenu.IsVisible
                ? ButtonState.Pressed
                : ButtonState.Idle;
        }

        private void comboboxMenu_ItemSelected(object sender, DataEventArgs<IComboboxItem> e)
        {
            // A selection with null Data raises nothing; a Tag that is not a Type makes the cast
            // throw.
            if (e.Data != null)
            {
                var type = (Type)e.Data.Tag;
                OnAddParameterRequested(type);
            }
        }
        
        private void view_SizeChanged(object sender, EventArgs e)
        {
            updateHeight();
        }
        
        #endregion

        #region Private Macthods

       /// <summary>
        /// Создает список выбора параметров.
        /// </summary>
        /// <param name="controlsFactory">Фабрика контролов.</param>
        private void createParametersMenuList(IGraphicControlsFactory controlsFactory)
        {
            // The visibility strategy is built around this view.
            _comboboxMenu = controlsFactory.CreateComboboxMenu(
                CONTEXT_MENU_SKIN_ID,
                new BaseComboboxMenuVisibilityStategy(this));
            // The menu takes the Layer value current during construction.
            _comboboxMenu.Layer = Layer;
            _comboboxMenu.ItemSelected += comboboxMenu_ItemSelected;
            _comboboxMenu.VisibleChanged += comboboxMenu_VisibleChanged;
            _comboboxMenu.RelatedControl = _addParameterButton;
            _comboboxMenu.DropDownControl = _addParameterButton;
            // Initial 300 by 300 cap; addParameterButton_SizeChanged replaces the width once the
            // button is resized.
            _comboboxMenu.MaximumMenuSize = new Size(WIDTH_OF_CONTEXT_MENU, MAXIMUM_MENU_HEIGHT);
            // The menu opens upward from the add button, which is the bottom element of the stack.
            _comboboxMenu.DropDirection = MenuDropDirection.Up;
        }

        /// <summary>
        /// Обработчик события изменения скина у кнопки - регулирует высоту контрола.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные о событии.</param>
        private void headerButton_SkinApplied(object sender, EventArgs e)
        {
            updateHeight();
        }

        /// <summary>
        /// Регулирует высоту контрола.
        /// </summary>
        private void updateHeight()
        {
            // Example: header 30, views of 40 and 50, visible add button 25 gives 30 + 90 + 25 =
            // 145; with the button hidden it gives 120. The width is kept unchanged.
            var height = _headerButton.Height;
            height += _parameterList.Sum(param => param.Height);
            if (_addParameterButton.IsVisible)
            {
                height += _addParameterButton.Height;
            }

            Size = new Size(Width, height);

            // Raised on every call, even when the computed height equals the old one.
            OnHeightChanged();
        }

        /// <summary>
        /// Задает менеджеру позиционировнаия правила подгонки размера и позиционирования контролов.
        /// </summary>
        private void setConstraints()
        {
            // All outer rules are cleared first so chain links from an earlier list state are not
            // left behind.
            _layout.DiscardConstraints();

            _layout.SetConstraint(
                Edge.Top, _headerButton, 0,
                Edge.Top, this);

            _layout.SetConstraint(
                Edge.Left, _headerButton, 0,
                Edge.Left, this);

            _layout.SetConstraint(
                Edge.Right, _headerButton, 0,
                Edge.Right, this);

            // currentControl tracks the last stacked element; the add button is attached below it,
            // which is the header itself when there are no parameter views.
            ILayoutableControl currentControl = _headerButton;
            if (_parameterList.Count > 0)
            {
                var firstControl = _parameterList[0];

                _layout.SetConstraint(
                    Edge.Top, firstControl, 0,
                    Edge.Bottom, _headerButton);

                _layout.SetConstraint(
                    Edge.Left, firstControl, 0,
                    Edge.Left, this);

                // Parameter rows and the add button stop 15 units short of the right edge, while
                // the header spans the full width.
                _layout.SetConstraint(
                    Edge.Right, firstControl, -15,
                    Edge.Right, this);

                currentControl = firstControl;
                // Each later view hangs under the previous one. Example with three views: view 0
                // under the header, view 1 under view 0, view 2 under view 1, then the add button
                // under view 2.
                for (var i = 1; i < _parameterList.Count; i++)
                {
                    var previousControl = _parameterList[i - 1];
                    var control = _parameterList[i];

                    _layout.SetConstraint(
                        Edge.Top, control, 0,
                        Edge.Bottom, previousControl);

                    _layout.SetConstraint(
                        Edge.Left, control, 0,
                        Edge.Left, this);

                    _layout.SetConstraint(
                        Edge.Right, control, -15,
                        Edge.Right, this);

                    currentControl = control;
                }
            }

            _layout.SetConstraint(
                    Edge.Top, _addParameterButton, 0,
                    Edge.Bottom, currentControl);

            _layout.SetConstraint(
                Edge.Left, _addParameterButton, 0,
                Edge.Left, this);

            _layout.SetConstraint(
                Edge.Right, _addParameterButton, -15,
                Edge.Right, this);
        }

        /// <summary>
        /// Генерирует событие добавление параметра.
        /// </summary>
        /// <param name="type">Тип добавляемого параметра.</param>
        private void OnAddParameterRequested(Type type)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = AddParameterRequested;
            if (handler != null)
            {
                handler(this, new DataEventArgs<Type>(type));
            }
        }

        /// <summary>
        /// Генерирует событие изменения высоты <see cref="CriterionView"/>.
        /// </summary>
        private void OnHeightChanged()
        {
            // Same local-copy pattern as OnAddParameterRequested.
            var handler = HeightChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Обработчик события изменения размера кнопки добавления параметра.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="e">Данные события.</param>
        private void addParameterButton_SizeChanged(object sender, EventArgs e)
        {
            // The menu width follows the add button plus one, with the 300 height cap kept; for
            // example, a 260-wide button gives a 261 by 300 maximum.
            _comboboxMenu.MaximumMenuSize = new Size(_addParameterButton.Width + 1, MAXIMUM_MENU_HEIGHT);
        }

        #endregion
    }
}
