/*
 * Builds a filter panel of checkboxes, labels and icons, split into four groups stacked from top
 * to bottom: select-all, classification, initiator type and comment. The constructor creates the
 * groups first, then one checkbox per displayed filter, one label per checkbox and one icon per
 * resource entry, and then puts each label, checkbox and icon into the group for its filter.
 * ArrangeFilterControls sets the spring constraints inside each group. PerformLayout sizes each
 * group to the view width and its preferred height before base layout runs. A click updates the
 * select-all checkbox to match SelectedFilter and then raises SelectedFilterChanged.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.EventFilterDialog
{
	public class EventFilterView : AbstractEventFilterView, IEventFilterView
	{
	    #region Constants and Fields

	    /// <summary>
	    /// Label texts in the same order as _displayedFilters; createFilterControls pairs them by
	    /// index, so both arrays must keep the same length and order.
	    /// </summary>
	    private static readonly string[] _filterNames = new[]
	        {
	            StringResources.Global_SelectAll,
	            StringResources.EventsFilterDialog_Alarm,
	            StringResources.EventsFilterDialog_Warning,
	            StringResources.EventsFilterDialog_False,
	            StringResources.EventsFilterDialog_Unclassified,
	            StringResources.EventsFilterDialog_InitiatedByOperator,
	            StringResources.EventsFilterDialog_InitiatedByVideoDetector,
	            StringResources.EventsFilterDialog_InitiatedByAudioDetector,
	            StringResources.EventsFilterStatusPane_InitiatedBySensor,
                StringResources.EventsFilterDialog_UserBookmark
	        };

        /// <summary>
        /// Filters that get a checkbox, in creation order; each one must be handled in
        /// allocateFiltersInGroups or the Guard call there is reached.
        /// </summary>
        private static readonly EventFilter[] _displayedFilters = new[]
            {
                EventFilter.All,
                EventFilter.ClassificationAlarm,
                EventFilter.ClassificationWarning,
                EventFilter.ClassificationFalse,
                EventFilter.ClassificationUnclassified,
                EventFilter.EventObjectType_Operator,
                EventFilter.EventObjectType_VideoDetector,
                EventFilter.EventObjectType_AudioDetector,
                EventFilter.EventObjectType_Sensor,
                EventFilter.Comment
            };

        /// <summary>
        /// Links a checkbox to its icon; filled only for filters listed in EventFilterResources, so
        /// the All checkbox has no entry.
        /// </summary>
        private IDictionary<IToggleButton, IImageBox> _iconsForCheckBoxes;
        private IWidget _userFiltersGroup;
        private IWidget _allFilterGroup;
        private IWidget _otherFiltersGroup;
        private IWidget _commentFiltersGroup;

	    #endregion

        public EventFilterView(EventFilter initialFilter, 
                                string skinId,
                                IGraphicControlRenderer renderer,
                                IUIControlsFactory controlsFactory)
            : base(skinId, initialFilter, renderer, controlsFactory)
        {
            // Layer must be set before initializeControls, because the groups and image boxes copy
            // this view's Layer when they are created.
            Layer = controlsFactory.LayerFactory.GetTopLayer();

            IsFocusable = true;
            initializeControls();
        }

	    /// <summary>
	    /// Each group takes the full view width plus its padding, and its preferred height plus its
	    /// padding; for example, Width 200, preferred height 80 and padding size (10, 8) give (210,
	    /// 88). The sizes are set before base.PerformLayout so that the base pass uses them.
	    /// </summary>
	    protected override void PerformLayout()
	    {
	        var allFilterLayout = (SpringLayout)_allFilterGroup.Layout;
	        var userFilterLayout = (SpringLayout)_userFiltersGroup.Layout;
	        var otherFilterLayout = (SpringLayout)_otherFiltersGroup.Layout;
	        var commentFilterLayout = (SpringLayout)_commentFiltersGroup.Layout;

	        var allFilterLayoutSize = allFilterLayout.GetPreferredLayoutSize(_allFilterGroup);
	        _allFilterGroup.Size = new Size(Width, allFilterLayoutSize.Height) + _allFilterGroup.Padding.Size;
            var userFilterLayoutSize = userFilterLayout.GetPreferredLayoutSize(_userFiltersGroup);
            _userFiltersGroup.Size = new Size(Width, userFilterLayoutSize.Height) + _userFiltersGroup.Padding.Size;
            var otherFilterLayoutSize = otherFilterLayout.GetPreferredLayoutSize(_otherFiltersGroup);
            _otherFiltersGroup.Size = new Size(Width, otherFilterLayoutSize.Height) + _otherFiltersGroup.Padding.Size;
            var commentFilterLayoutSize = commentFilterLayout.GetPreferredLayoutSize(_commentFiltersGroup);
            _commentFiltersGroup.Size = new Size(Width, commentFilterLayoutSize.Height) + _commentFiltersGroup.Padding.Size;

	        base.PerformLayout();
	    }

	    protected override void CheckBoxClickProcess(IToggleButton checkBox)
	    {
	        // The base call runs first so that SelectedFilter already reflects the click when the
	        // select-all checkbox is set to match it.
	        base.CheckBoxClickProcess(checkBox);
            CheckBoxes[EventFilter.All].IsToggleOn = SelectedFilter == EventFilter.All;
            // Raised last, so handlers see the checkbox states already updated.
            onSelectedFilterChanged();
	    }

	    #region IEventFilterView Members

	    public event EventHandler SelectedFilterChanged;

	    #endregion

	    private void onSelectedFilterChanged()
        {
            SelectedFilterChanged.Call(this);
        }

        /// <summary>
        /// Order matters: allocation adds controls into the groups and reads LabelsForCheckBoxes
        /// and _iconsForCheckBoxes, so the groups and controls must exist first.
        /// </summary>
        private void initializeControls()
        {
            initializeFilterGroups();
            createFilterControls();
            allocateFiltersInGroups();
        }

	    private void initializeFilterGroups()
	    {
	        // All four groups use the same skin id and each gets its own SpringLayout.
	        _allFilterGroup = Factory.CreateWidget("{1A87DE17-374F-4a26-9B09-CE360E9F5049}");
	        var allFilterLayout = new SpringLayout();
	        _allFilterGroup.Layer = Layer;
	        _allFilterGroup.Layout = allFilterLayout;

	        _userFiltersGroup = Factory.CreateWidget("{1A87DE17-374F-4a26-9B09-CE360E9F5049}");
	        var userFilterLayout = new SpringLayout();
	        _userFiltersGroup.Layer = Layer;
	        _userFiltersGroup.Layout = userFilterLayout;

	        _otherFiltersGroup = Factory.CreateWidget("{1A87DE17-374F-4a26-9B09-CE360E9F5049}");
	        var otherFilterLayout = new SpringLayout();
	        _otherFiltersGroup.Layer = Layer;
	        _otherFiltersGroup.Layout = otherFilterLayout;

	        _commentFiltersGroup = Factory.CreateWidget("{1A87DE17-374F-4a26-9B09-CE360E9F5049}");
	        var commentFilterLayout = new SpringLayout();
	        _commentFiltersGroup.Layer = Layer;
	        _commentFiltersGroup.Layout = commentFilterLayout;

	        // Stacks the groups: the select-all group is pinned to the top, each next group's top
	        // follows the previous group's bottom, and every group spans the view from left edge
	        // to right edge.
	        SpringLayout.SetConstraint(Edge.Top, _allFilterGroup, 0, Edge.Top, this);
	        SpringLayout.SetConstraint(Edge.Left, _allFilterGroup, 0, Edge.Left, this);
	        SpringLayout.SetConstraint(Edge.Right, _allFilterGroup, 0, Edge.Right, this);
	        Controls.Add(_allFilterGroup);

	        SpringLayout.SetConstraint(Edge.Top, _userFiltersGroup, 0, Edge.Bottom, _allFilterGroup);
	        SpringLayout.SetConstraint(Edge.Left, _userFiltersGroup, 0, Edge.Left, this);
	        SpringLayout.SetConstraint(Edge.Right, _userFiltersGroup, 0, Edge.Right, this);
	        Controls.Add(_userFiltersGroup);

	        SpringLayout.SetConstraint(Edge.Top, _otherFiltersGroup, 0, Edge.Bottom, _userFiltersGroup);
	        SpringLayout.SetConstraint(Edge.Left, _otherFiltersGroup, 0, Edge.Left, this);
	        SpringLayout.SetConstraint(Edge.Right, _otherFiltersGroup, 0, Edge.Right, this);
	        Controls.Add(_otherFiltersGroup);

	        SpringLayout.SetConstraint(Edge.Top, _commentFiltersGroup, 0, Edge.Bottom, _otherFiltersGroup);
	        SpringLayout.SetConstraint(Edge.Left, _commentFiltersGroup, 0, Edge.Left, this);
	        SpringLayout.SetConstraint(Edge.Right, _commentFiltersGroup, 0, Edge.Right, this);
	        Controls.Add(_commentFiltersGroup);
        }

        /// <summary>
        /// Widest label width returned by CreateLabel; it starts at 0 and only grows.
        /// </summary>
        public int MaxLabelWidth { get; private set; }

        private void createFilterControls()
        {
            foreach (var filter in _displayedFilters)
            {
                CreateCheckBox(filter);
            }
            
            // Label i gets _filterNames[i] in the order CheckBoxes.Values enumerates, so the texts
            // match only if that order is the same as _displayedFilters.
            LabelsForCheckBoxes = new Dictionary<ILabel, IToggleButton>();
            int i = 0;
            foreach (var checkBox in CheckBoxes.Values)
            {
                int loabelWidth;
                CreateLabel(_filterNames[i], checkBox, out loabelWidth);
                MaxLabelWidth = Math.Max(loabelWidth, MaxLabelWidth);
                i++;
            }

            _iconsForCheckBoxes = new Dictionary<IToggleButton, IImageBox>();
            // Each image box is added to this view's Controls before its checkbox is looked up, so
            // it stays there even when the lookup returns null and the error is logged.
            foreach (var pair in EventFilterResources.FilterIconsSkinCollection)
            {
                var imageBox = Factory.CreateImageBox(pair.Value);
                imageBox.Layer = Layer;
                imageBox.ImageLayout = ImageLayoutType.Fit;
                Controls.Add(imageBox);

                var checkBox = CheckBoxes[pair.Key];
                if (checkBox == null)
                {
                    Log.Error("Cannot find checkbox for event filter.");
                    continue;
                }
                _iconsForCheckBoxes.Add(checkBox, imageBox);
            }
        }

	    private void allocateFiltersInGroups()
        {
            foreach (var eventFilter in LabelsForCheckBoxes)
            {
                // TryGetValue leaves icon null when the checkbox has no icon, as for the
                // select-all checkbox, which takes the overload without an icon.
                IImageBox icon;
                _iconsForCheckBoxes.TryGetValue(eventFilter.Value, out icon);

                // The filter is read back from the checkbox Tag; any value outside the four groups
                // goes to Guard.ThrowValueNotSupported.
                var filter = (EventFilter)eventFilter.Value.Tag;
                switch (filter)
                {
                    case EventFilter.All:
                        addEventFilterCheckbox(_allFilterGroup, eventFilter);
                        break;
                    case EventFilter.ClassificationAlarm:
                    case EventFilter.ClassificationWarning:
                    case EventFilter.ClassificationFalse:
                    case EventFilter.ClassificationUnclassified:
                        addEventFilterCheckbox(_userFiltersGroup, eventFilter, icon);
                        break;
                    case EventFilter.EventObjectType_Operator:
                    case EventFilter.EventObjectType_VideoDetector:
                    case EventFilter.EventObjectType_AudioDetector:
                    case EventFilter.EventObjectType_Sensor:
                        addEventFilterCheckbox(_otherFiltersGroup, eventFilter, icon);
                        break;
                    case EventFilter.Comment:
                        addEventFilterCheckbox(_commentFiltersGroup, eventFilter, icon);
                        break;
                    default:
                        Guard.ThrowValueNotSupported(filter, "EventFilter",
                            "Cannot determine group for the specified event filter.");
                        break;
                }
            }
        }

	    /// <summary>
	    /// Adds the label and checkbox, then the icon, to the same group, which the spring
	    /// constraints in ArrangeFilterControls rely on.
	    /// </summary>
	    private void addEventFilterCheckbox(IWidget filtersGroup,
                                            KeyValuePair<ILabel, IToggleButton> eventFilter,
                                            IImageBox icon)
	    {
	        addEventFilterCheckbox(filtersGroup, eventFilter);
            filtersGroup.Controls.Add(icon);
	    }

        /// <summary>
        /// Label and checkbox become children of the group, and ArrangeFilterControls later reads
        /// their Parent to get the group's layout.
        /// </summary>
        private void addEventFilterCheckbox(IWidget filtersGroup, KeyValuePair<ILabel, IToggleButton> eventFilter)
        {
            filtersGroup.Controls.Add(eventFilter.Key);
            filtersGroup.Controls.Add(eventFilter.Value);
        }

        protected override void ArrangeFilterControls()
        {
            // Padding is set here, before any constraints, and PerformLayout adds it to each
            // group's size.
            _allFilterGroup.Padding = Style.GroupPadding;
            _userFiltersGroup.Padding = Style.GroupPadding;
            _otherFiltersGroup.Padding = Style.GroupPadding;
            _commentFiltersGroup.Padding = Style.GroupPadding;
            
            // The first checkbox of each group is arranged with no anchor; each later one gets the
            // checkbox before it, so Warning follows Alarm, Video detector follows Operator, and
            // so on. Filters not listed in this switch are not arranged.
            foreach (var pair in CheckBoxes)
            {
                var filterType = (EventFilter)pair.Value.Tag;
                switch (filterType)
                {
                    case EventFilter.All:
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _allFilterGroup, null);
                        break;
                    case EventFilter.ClassificationAlarm:
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _userFiltersGroup, null);
                        break;
                    case EventFilter.ClassificationWarning:
                        var alarm = CheckBoxes[EventFilter.ClassificationAlarm];
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _userFiltersGroup, alarm);
                        break;
                    case EventFilter.ClassificationFalse:
                        var warning = CheckBoxes[EventFilter.ClassificationWarning];
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _userFiltersGroup, warning);
                        break;
                    case EventFilter.ClassificationUnclassified:
                        var falseClass = CheckBoxes[EventFilter.ClassificationFalse];
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _userFiltersGroup, falseClass);
                        break;
                    case EventFilter.EventObjectType_Operator:
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _otherFiltersGroup, null);
                        break;
                    case EventFilter.EventObjectType_VideoDetector:
                        var operatorCB = CheckBoxes[EventFilter.EventObjectType_Operator];
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _otherFiltersGroup, operatorCB);
                        break;
                    case EventFilter.EventObjectType_AudioDetector:
                        var detectorCB = CheckBoxes[EventFilter.EventObjectType_VideoDetector];
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _otherFiltersGroup, detectorCB);
                        break;
                    case EventFilter.EventObjectType_Sensor:
                        var audioDetectorCB = CheckBoxes[EventFilter.EventObjectType_AudioDetector];
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _otherFiltersGroup, audioDetectorCB);
                        break;
                    case EventFilter.Comment:
                        ArrangeCheckBox(pair.Value, Style.CheckBoxMargin, _commentFiltersGroup, null);
                        break;
                }
            }

            // Uses each label's parent group, set during allocateFiltersInGroups, to constrain the
            // label against its checkbox.
            foreach (var eventFilter in LabelsForCheckBoxes)
            {
                var layout = (SpringLayout)eventFilter.Key.Parent.Layout;
                var group = eventFilter.Key.Parent;

                SetConstraintsToLabel(layout, group, eventFilter.Key, eventFilter.Value);
            }

            // Each icon is set to the style size, aligned with the left edge of its group and
            // centered vertically on its checkbox.
            foreach (var pair in _iconsForCheckBoxes)
            {
                pair.Value.Size = Style.IconSize;
                var layout = (SpringLayout)pair.Key.Parent.Layout;
                var group = pair.Key.Parent;

                layout.SetConstraint(Edge.Left, pair.Value, 0, Edge.Left, group);
                layout.SetConstraint(Edge.CenterY, pair.Value, 0, Edge.CenterY, pair.Key);
            }
        }

        /// <summary>
        /// Base handling runs first; then the event is marked trapped whatever the base did.
        /// </summary>
        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Trapped = true;
        }

        /// <summary>
        /// Mouse-down is handled the same way: base handling first, then the event is marked
        /// trapped.
        /// </summary>
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            e.Trapped = true;
        }
	}
}
