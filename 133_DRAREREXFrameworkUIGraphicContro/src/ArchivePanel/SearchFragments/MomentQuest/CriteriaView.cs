/*
 * Shows either an add-criterion button or a single criterion view, never both, and sizes its
 * height to whichever is shown. Clicking the button reaches subscribers of
 * ShowCriterionListRequested. ShowCriteriaList then fills the drop-down menu anchored to the
 * button, and picking an item raises AddCriterionRequested with the item's Type. AddView swaps the
 * button for a view, disposing any previous view; RemoveView brings the button back. Every swap
 * resets the SpringLayout constraints and recomputes the height, raising HeightChanged so the
 * parent can relayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Combobox;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest
{
    public class CriteriaView : Widget.Widget, ICriteriaView
    {
        private const int OFFSET_FROM_PANEL_EDGE = 11;
        public const string ADD_CRITERION_BUTTON_SKIN_ID = "{20FF7FD2-E765-42BF-A94B-254EF1A2A451}";
        public const string CONTEXT_MENU_SKIN_ID = "{9A464A93-B02E-43EC-981C-C1FB61D8CBE3}";
        private const int WIDTH_OF_CONTEXT_MENU = 300;
        private const int MAXIMUM_MENU_HEIGHT = 300;

        private IComboboxMenu _comboboxMenu;

        private readonly ICompositeBackgroundButton _addCriterionButton;
        private ICriterionView _criterionView;

        private readonly SpringLayout _layout;

        public CriteriaView(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            :base(skinId, renderer, layerFactory)
        {
            Layout = _layout = new SpringLayout();

            // The button must exist before createCriterionsMenuList, which anchors the menu to it,
            // and setConstraints needs both in place.
            _addCriterionButton = factory.CreateCompositeBackgroundButton(ADD_CRITERION_BUTTON_SKIN_ID);

            _addCriterionButton.SizeChanged += addCriterionButton_SizeChanged;
            Controls.Add(_addCriterionButton);

            createCriterionsMenuList(factory);
            setConstraints();
        }

        public override void Dispose()
        {
            // Unhooks and disposes any hosted criterion view before detaching this widget's own
            // handlers and disposing the menu.
            tryRemove();
            _addCriterionButton.SizeChanged -= addCriterionButton_SizeChanged;
            _comboboxMenu.ItemSelected -= comboboxMenu_ItemSelected;
            _comboboxMenu.VisibleChanged -= comboboxMenu_VisibleChanged;
            _comboboxMenu.Dispose();
            base.Dispose();
        }

        public event DataEventHandler<Type> AddCriterionRequested;

        /// <summary>
        /// Subscribers attach straight to the button's Click, so they are raised by the button with
        /// it as sender.
        /// </summary>
        public event EventHandler ShowCriterionListRequested
        {
            add { _addCriterionButton.Click += value; }
            remove { _addCriterionButton.Click -= value; }
        }

        public event EventHandler HeightChanged;

        public void ShowCriteriaList(IEnumerable<KeyValuePair<Type, string>> criterions)
        {
            // Items are only filled while the menu is open; a call made while it is hidden is
            // ignored. ToDictionary throws ArgumentException if the same Type appears twice.
            if (_comboboxMenu.IsVisible)
            {
                Dictionary<object, string> items = criterions.ToDictionary(pair => (object) pair.Key, pair => pair.Value);
                _comboboxMenu.UpdateItems(items);
            }
        }

        public void AddView(ICriterionView view)
        {
            // Any earlier view is removed and disposed first, so at most one view is hosted.
            // Passing null still relayouts and raises HeightChanged with the button shown.
            tryRemove();
            if (view != null)
            {
                _criterionView = view;
                view.HeightChanged += view_HeightChanged;
                view.Layer = Layer;
                _addCriterionButton.IsVisible = false;
                Controls.Add(view);
            }

            setConstraints();
            calculateHeight();
        }

        public void RemoveView()
        {
            // Relayout and HeightChanged happen only when a view was actually removed.
            if (tryRemove())
            {
                setConstraints();
                calculateHeight();
            }
        }

        private bool tryRemove()
        {
            if (_criterionView != null)
            {
                _criterionView.HeightChanged -= view_HeightChanged;
                Controls.Remove(_criterionView);
                _criterionView.Dispose();
                _criterionView = null;
                _addCriterionButton.IsVisible = true;
                return true;
            }
            return false;
        }

        private void comboboxMenu_ItemSelected(object sender, DataEventArgs<IComboboxItem> e)
        {
            if (e.Data != null)
            {
                // The item's Tag is cast straight to Type, so a Tag of any other type throws
                // InvalidCastException.
                var type = (Type) e.Data.Tag;
                onAddCriterionRequested(type);
            }
        }

        private void view_HeightChanged(object sender, EventArgs e)
        {
            calculateHeight();
        }

        private void comboboxMenu_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the button looking pressed while its menu is open.
            _addCriterionButton.State = _comboboxMenu.IsVisible ? ButtonState.Pressed : ButtonState.Hot;
        }

        private void createCriterionsMenuList(IGraphicControlsFactory controlsFactory)
        {
            _comboboxMenu = controlsFactory.CreateComboboxMenu(CONTEXT_MENU_SKIN_ID, new BaseComboboxMenuVisibilityStategy(this));
            _comboboxMenu.Layer = Layer;
            _comboboxMenu.ItemSelected += comboboxMenu_ItemSelected;
            _comboboxMenu.VisibleChanged += comboboxMenu_VisibleChanged;
            _comboboxMenu.RelatedControl = _addCriterionButton;
            _comboboxMenu.DropDownControl = _addCriterionButton; //for menu to react on button size changings
            // Only the starting cap; addCriterionButton_SizeChanged replaces the width once the
            // button is resized.
            _comboboxMenu.MaximumMenuSize = new Size(WIDTH_OF_CONTEXT_MENU, MAXIMUM_MENU_HEIGHT);
            _comboboxMenu.DropDirection = MenuDropDirection.DownAndToTheLeft;
        }

        private void calculateHeight()
        {
            // The height follows the visible child and the width is kept; HeightChanged is raised
            // even when the height did not change.
            int prefferedHeight = _addCriterionButton.Height;
            if (_criterionView != null)
                prefferedHeight = _criterionView.Height;
            Size = new Size(Width, prefferedHeight);
            onHeightChanged();
        }

        private void setConstraints()
        {
            // Old constraints are discarded so a removed child keeps none; no bottom edge is set,
            // because calculateHeight sizes this widget instead.
            _layout.DiscardConstraints();
            if (_criterionView != null)
            {
                _layout.SetConstraint(Edge.Top, _criterionView, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Left, _criterionView, OFFSET_FROM_PANEL_EDGE, Edge.Left, this);
                _layout.SetConstraint(Edge.Right, _criterionView, 0, Edge.Right, this);
            }
            else
            {
                _layout.SetConstraint(Edge.Top, _addCriterionButton, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Left, _addCriterionButton, OFFSET_FROM_PANEL_EDGE, Edge.Left, this);
                _layout.SetConstraint(Edge.Right, _addCriterionButton, 0, Edge.Right, this);
            }
        }

        private void onAddCriterionRequested(Type type)
        {
            var handler = AddCriterionRequested;
            if (handler != null)
                handler(this, new DataEventArgs<Type>(type));
        }

        private void onHeightChanged()
        {
            EventHandler handler = HeightChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void addCriterionButton_SizeChanged(object sender, EventArgs e)
        {
            // The menu width follows the button minus 14: a 200-wide button gives a 186-wide menu,
            // still at most 300 high.
            _comboboxMenu.MaximumMenuSize = new Size(_addCriterionButton.Width - 14, MAXIMUM_MENU_HEIGHT);
            calculateHeight();
        }
    }
}
