/*
 * Abstract widget that shows one check box per EventFilter flag, each paired with a clickable text
 * label, and places them with a SpringLayout. Subclasses create the controls and position them in
 * ArrangeFilterControls, which runs whenever the skin is applied. SelectedFilter starts from the
 * constructor argument and then follows user input: clicking a box or its label sets or clears
 * that box's flag, and the All box copies its state to every other box. Click handling finds boxes
 * through CheckBoxes and LabelsForCheckBoxes, so controls must be made with CreateCheckBox(filter)
 * and CreateLabel. SetConstraintsToLabel reads Style, so Style must be set before it is called.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Model;

using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.EventFilterDialog
{
    /// <summary>
    /// Представление фильтров событий.
    /// </summary>
    public abstract class AbstractEventFilterView : Widget.Widget
    {
        #region Constants
        /// <summary>
        /// Skin id that CreateLabel passes to the factory for every filter label.
        /// </summary>
        public const string FILTER_TEXT_SKIN_ID = "{E2EE6436-2FAF-44b6-9D74-01FC289B741A}";
        #endregion Constants

        #region Fields

        protected readonly IUIControlsFactory Factory;

        /// <summary>
        /// Maps each label made by CreateLabel to the check box it toggles; label_MouseDown looks
        /// up the clicked label here.
        /// </summary>
        protected IDictionary<ILabel, IToggleButton> LabelsForCheckBoxes;

        /// <summary>
        /// Словарь с чекбоксами для фильтров.
        /// </summary>
        protected readonly Dictionary<EventFilter, IToggleButton> CheckBoxes;

        // Компоновщик для данного списка фильтров.
        protected readonly SpringLayout SpringLayout;

        #endregion Fields

        #region Constructors
        public AbstractEventFilterView(string skinId, EventFilter eventFilter, IGraphicControlRenderer renderer, IUIControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Factory = factory.ArgumentNotNull(nameof(factory));

            // CreateCheckBox(filter) reads this to decide each new box's initial state, so it must
            // be set before any box is created.
            SelectedFilter = eventFilter;

            CheckBoxes = new Dictionary<EventFilter, IToggleButton>();
            LabelsForCheckBoxes = new Dictionary<ILabel, IToggleButton>();

            // One instance serves both as the widget's layout and as the field that subclasses add
            // constraints to.
            Layout = SpringLayout = new SpringLayout();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Выбранный в настоящий момент фильтр.
        /// </summary>
        public virtual EventFilter SelectedFilter { get; protected set; }

        /// <summary>
        /// Стиль текущего элемента управления.
        /// </summary>
        public virtual IEventFilterStyle Style { get; set; }

        #endregion Properties
        #region Methods
        protected abstract void ArrangeFilterControls();

        /// <summary>
        /// Реакция на применение скина.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // Controls are built and placed only once skin values are available, and this happens
            // before the base reaction to the skin.
            ArrangeFilterControls();

            base.OnSkinApplied();
        }

        /// <summary>
        /// Adds a focusable label whose tooltip repeats its text and binds it to checkBoxe, so
        /// clicking the label toggles that box. The out value is the width the text needs, for the
        /// caller's layout.
        /// </summary>
        protected void CreateLabel(string text, IToggleButton checkBoxe, out int width)
        {
            ILabel label = Factory.CreateLabel(FILTER_TEXT_SKIN_ID);
            label.Layer = Layer;
            label.Text = text;
            label.ToolTipInfo.Title = StringResources.EventsFilterDialog_EventsFilter;
            label.ToolTipInfo.Text = label.Text;
            label.MouseDown += label_MouseDown;
            LabelsForCheckBoxes.Add(label, checkBoxe);
            label.IsFocusable = true;
            Controls.Add(label);

            width = label.GetRequiredWidth(text);
        }

        protected void UpdateSelectedFilter(EventFilter changedFilter)
        {
            //Обновим значение выбранного фильтра
            var checkBox = CheckBoxes[changedFilter];
            // Sets or clears only changedFilter's bits and keeps the other flags. For example,
            // with SelectedFilter 0101 and changedFilter 0010, a ticked box gives 0111 and an
            // unticked one gives 0101. A flag with no box throws KeyNotFoundException.
            SelectedFilter = checkBox.IsToggleOn ? SelectedFilter | changedFilter : SelectedFilter & ~changedFilter;
        }

        /// <summary>
        /// The filter the ticked check boxes make together.
        /// </summary>
        protected EventFilter GetFilter()
        {
            // Starts from None and ORs in the key of each ticked box, so it returns None when no
            // box is ticked.
            var filter = EventFilter.None;
            foreach (var pair in CheckBoxes)
            {
                if (pair.Value.IsToggleOn)
                {
                    filter |= pair.Key;
                }
            }
            return filter;
        }

        protected void SetConstraintsToLabel(SpringLayout groupLayout, IWidget group, ILabel label, IToggleButton checkBox)
        {
            // The label starts to the right of its box, offset by the left margin, and stretches
            // to the group's right edge. It is centred vertically on the box and shifted by the
            // top margin.
            groupLayout.SetConstraint(Edge.Left, label, Style.FilterTextMargin.Left,
                Edge.Right, checkBox);

            groupLayout.SetConstraint(Edge.Right, label, Style.FilterTextMargin.Right,
                Edge.Right, group);

            groupLayout.SetConstraint(Edge.VerticalCenter, label, Style.FilterTextMargin.Top,
                Edge.VerticalCenter, checkBox);
        }

        protected IToggleButton CreateCheckBox()
        {
            // The box is added to Controls with its click and skin handlers attached, but it is
            // not registered in CheckBoxes.
            IToggleButton checkBox = Factory.CreateDefaultCheckBox();
            checkBox.Layer = Layer;
            checkBox.Click += checkBox_Click;
            checkBox.SkinApplied += checkBox_SkinApplied;
            Controls.Add(checkBox);
            return checkBox;
        }

        /// <summary>
        /// Создать чекбокс.
        /// </summary>
        /// <param name="filter">Фильтр, соответствующий чекбоксу.</param>
        /// <returns>Чекбокс.</returns>
        protected IToggleButton CreateCheckBox(EventFilter filter)
        {
            IToggleButton checkBox = CreateCheckBox();
            checkBox.Layer = Layer;
            // CheckBoxClickProcess casts this tag back to find the box's flag.
            checkBox.Tag = filter;

            // A filter that already has a box makes Dictionary.Add throw.
            CheckBoxes.Add(filter, checkBox);
            // A box is ticked only when all of filter's bits are in SelectedFilter. For example,
            // filter 0110 with SelectedFilter 0100 leaves the box unticked.
            checkBox.IsToggleOn = (SelectedFilter & filter) == filter;

            return checkBox;
        }

        /// <summary>
        /// процесс отработки нажатия на чекбокс
        /// </summary>
        protected virtual void CheckBoxClickProcess(IToggleButton checkBox)
        {
            EventFilter filter = (EventFilter)checkBox.Tag;
            // Clicking All copies its new state to each other box and updates SelectedFilter flag
            // by flag. The All key itself is never passed to UpdateSelectedFilter.
            if (filter == EventFilter.All)
            {
                foreach (var pair in CheckBoxes)
                {
                    if (pair.Key != EventFilter.All)
                    {
                        pair.Value.IsToggleOn = checkBox.IsToggleOn;
                        UpdateSelectedFilter(pair.Key);
                    }
                }
            }
            else
            {
                UpdateSelectedFilter(filter);
            }
        }

        /// <summary>
        /// Процесс обработки нажатия на лэйбел
        /// </summary>
        protected virtual void ProcessingOfMouseClickOnLabel(IToggleButton button)
        {
            // The box is flipped here because a label click does not pass through the box's own
            // click handling; the same processing as a box click then runs.
            button.IsToggleOn = !button.IsToggleOn;
            CheckBoxClickProcess(button);
        }

        protected static void ArrangeCheckBox(ILayoutableControl checkBox, Padding checkBoxMargin, ILayoutableContainer filterGroup, ILayoutableControl upperControl)
        {
            // filterGroup's layout must be a SpringLayout, otherwise this cast throws.
            var groupLayout = (SpringLayout)filterGroup.Layout;

            groupLayout.SetConstraint(Edge.Left, checkBox, checkBoxMargin.Left,
                Edge.Left, filterGroup);

            // Boxes stack downward: each one sits below upperControl by the top margin, and when
            // upperControl is null the box sits at the group's top.
            if (upperControl != null)
            {
                groupLayout.SetConstraint(Edge.Top, checkBox, checkBoxMargin.Top,
                    Edge.Bottom, upperControl);
            }
            else
            {
                groupLayout.SetConstraint(Edge.Top, checkBox, checkBoxMargin.Top,
                Edge.Top, filterGroup);
            }
        }
        #endregion Methods

        #region Events handling

        /// <summary>
        /// Пересчитать размер чекбокса.
        /// </summary>
        private void checkBox_SkinApplied(object sender, global::System.EventArgs e)
        {
            var button = sender as IToggleButton;
            if (button != null && button.SimpleButtonStyle.NormalBackgroundImage != null)
            {
                // The box is sized to its normal background image; without an image its size is
                // left unchanged.
                button.Size = ResourceManager.GetResourceSize(button.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        /// <summary>
        /// Обработать событие щелчка от чекбокса.
        /// </summary>
        private void checkBox_Click(object sender, global::System.EventArgs e)
        {
            var checkBox = sender as IToggleButton;
            if (checkBox != null)
            {
                CheckBoxClickProcess(checkBox);
            }
        }

        private void label_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            var label = sender as ILabel;
            if (label != null && LabelsForCheckBoxes.TryGetValue(label, out var button))
            {
                ProcessingOfMouseClickOnLabel(button);
            }
            // Marks the mouse event as trapped even when no matching label was found.
            e.Trapped = true;
        }
        #endregion Events handling

        public virtual void InitCheckBoxes(EventFilter filter)
        {
            //активируем соответсвующие фильтру CheckBox-ы
            foreach (var checkBoxPair in CheckBoxes)
            {
                // Ticks a box only when all of its flag bits are in filter. Unlike clicks, this
                // leaves SelectedFilter unchanged.
                checkBoxPair.Value.IsToggleOn = (checkBoxPair.Key & filter) == checkBoxPair.Key;
            }
        }
    }
}
