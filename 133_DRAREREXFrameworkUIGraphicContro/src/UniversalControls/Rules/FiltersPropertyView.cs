/*
 * Rule panel that lists filter conditions, one EventFilterPropertyView or variant per entry of a
 * Conditions list that belongs to the parent view through IMacroConditions. Create adds a caption
 * label and a box layout holding the add-filter and group buttons. CreateRequiredParameters adds
 * one view per existing condition, and OnAddParameter appends a null condition before the base
 * adds a view, so views and conditions line up by index. The group button is shown only while two
 * conditions share the same data; clicking it merges such pairs into group conditions and removes
 * the duplicates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using Alignment = DRAREREX.Framework.UI.Layouts.Alignment;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class FiltersPropertyView : BaseRulePropertyView, IMacroConditions
    {
        #region Static
        /// <summary>
        /// Created in CreateItemsLayout. updateGroupButton reads it, so Create must have run before
        /// DataSource or IsModified is set.
        /// </summary>
        protected Button GroupFiltersButton;
        #endregion

        #region Private

        /// <summary>
        /// The same instance is returned by CreateItemsLayout and by PropertiesLayout, so the
        /// buttons and the property views share one layout.
        /// </summary>
        private readonly BoxLayout _layout = new BoxLayout();

        #endregion // Private

        #region Public
        
        /// <summary>
        /// true, if the filter should contain the ending condition
        /// </summary>
        public bool AddEndingCondition { get; protected set; }

        /// <summary>
        /// true, if the filter should contain the device from condition
        /// </summary>
        public bool AddDeviceFromCondition { get; protected set; }

        #endregion // Public

        #region ViewWithprpoerties

        protected override void FillProperties()
        {
            base.FillProperties();
            // When both flags are set, the ending-condition view wins. CreateRequiredParameters
            // applies the same order.
            if (AddEndingCondition)
                AddProperty<EventFilterWithEndingConditionPropertyView>();
            else if (AddDeviceFromCondition)
                AddProperty<EventFilterWithDeviceFromConditionPropertyView>();
            else
                AddProperty<EventFilterPropertyView>();
        }

        public override bool IsModified
        {
            get { return base.IsModified; }
            set
            {
                base.IsModified = value;
                // Marking the panel modified also re-checks whether grouping is possible.
                updateGroupButton();
            }
        }

        public override object DataSource
        {
            get { return base.DataSource; }
            set
            {
                base.DataSource = value;
                // A new data source brings a new condition list, so the button state is
                // recomputed.
                updateGroupButton();
            }
        }

        #endregion ViewWithprpoerties

        #region IMacroStatusView

        public override string GetStatus()
        {
            // Joins the statuses of the child filter views with ", ". For example, views reporting
            // "A" and "B" give "A, B".
            return PropertyControls<EventFilterPropertyView>().Select(c => c.GetStatus()).JoinToString(", ");
        }
     
        #endregion // IMacroStatusView

        #region Override

        protected override void Create()
        {
            base.Create();
            // base.Create runs first, so the remove button and padding exist before the filter
            // controls are added.
            CreateAdditionalControls();
        }

        protected virtual void CreateAdditionalControls()
        {
            // Placed at a fixed position outside the layout; the layout's 135-pixel left margin
            // leaves room for it.
            Label lblItems = new Label(StringResources.Rules_Filters) {Location = new Point(8, 12)};
            Controls.Add(lblItems);

            Layout = CreateItemsLayout();
        }

        protected Layout CreateItemsLayout()
        {
            (_layout).Margin = new Padding(135, 0, 0, 0);
            (_layout).Padding = LAYOUT_PADDING;

            // The buttons are built only once, so a repeated call returns the same layout without
            // adding a second button row.
            if (AddPropertyButton == null)
            {
                // Create button
                AddPropertyButton = new Button("Button.Color.grayBTN", false);
                AddPropertyButton.SetBackgroundImage(string.Empty); // remove gradient to prevent specific result when more than one button is loaded in layout
                AddPropertyButton.SetIcon("Rules.AddItemMidi", Alignment.LEFT);
                AddPropertyButton.SetText(StringResources.Rules_AddFilter, 0, Alignment.LEFT, Styles.Fonts.LABEL_TEXT, new Padding(3, 3, 0, 0));

                GroupFiltersButton = new Button("Button.Color.grayBTN", false)
                            {
                                Name = "GroupFiltersButton"
                            };
                GroupFiltersButton.SetText(StringResources.Rules_Group, 0, Alignment.CENTER, Styles.Fonts.BLACK_LABEL_TEXT, new Padding(3));
                GroupFiltersButton.MaximumSize = new Size(GroupFiltersButton.PreferredSize.Width + 10, 23);
                GroupFiltersButton.Margin = new Padding(0, 0, AddPropertyButton.Width + 1, 0);
                GroupFiltersButton.Click += GroupFiltersButton_Click;
                // Stays hidden until updateGroupButton finds a mergeable pair.
                GroupFiltersButton.IsVisible = false;
                
                // Create button layout
                    TableLayout buttonLayout = new TableLayout();
                    // The add button sits in column 0 and the group button in column 1 of the same
                    // row.
                    buttonLayout.Add(AddPropertyButton, 0, 0);
                    buttonLayout.Add(GroupFiltersButton, 1, 0);

                (_layout).Items.Add(buttonLayout);
            }

            return _layout;
        }
        #endregion


        #region Grouping

        private void GroupFiltersButton_Click(object sender, EventArgs e)
        {
            // Disabled for the duration of the merge; the finally block recomputes its state.
            GroupFiltersButton.IsEnabled = false;
            bool needRefill = false;
            try
            {
                // Compares each condition with every later one. secondIndex advances only when
                // there is no match, because Remove shifts the next item into the same index.
                // Example: A, B, A′ with A and A′ equal: B is skipped, A′ is merged into A and
                // removed, leaving A, B.
                for (var i = 0; i < Conditions.Count; i++)
                {
                    var currentCondition = Conditions[i];
                    var secondIndex = i + 1;
                    while (secondIndex < Conditions.Count)
                    {
                        var secondCondition = Conditions[secondIndex];
                        if (currentCondition.HasSameData(secondCondition))
                        {
                            if (!currentCondition.IsGroupCondition())
                                currentCondition.TransformToGroupCondition();
                            // Union drops objects that appear in both conditions.
                            var uniteObjectList = currentCondition.GetObjects().Union(secondCondition.GetObjects()).ToArray();
                            currentCondition.SetObjects(uniteObjectList);
                            // The list is rebuilt after each removal; it is indexed with the same
                            // i and secondIndex as Conditions.
                            var controls = this.PropertyControls().ToList();
                            ((controls[i] as EventFilterPropertyView)).UpdateEventSourceComboBox();
                            // The condition and its view are removed at the same index, which
                            // keeps the two lists aligned for later iterations.
                            Conditions.Remove(secondCondition);
                            this.RemoveParameter(controls[secondIndex], false);
                            needRefill = true;
                        }
                        else
                            secondIndex++;
                    }
                }
            }
            finally
            {
                if (needRefill)
                    IsModified = true;
                // Runs even if a merge throws, so the button is never left disabled by the click.
                updateGroupButton();
            }
        }

        private void updateGroupButton()
        {
            // Visibility and enabled state always receive the same result.
            GroupFiltersButton.IsVisible = GroupFiltersButton.IsEnabled = checkIfCanGroupConditions();
        }

        private bool checkIfCanGroupConditions()
        {
            // Without a data source there is nothing to group, and Conditions is not read.
            if (DataSource == null)
            {
                return false;
            }
            for (var i = 0; i < Conditions.Count; i++)
            {
                var currentCondition = Conditions[i];
                // Returns true at the first pair with the same data, checking each pair at most
                // once.
                if (Conditions.Skip(i + 1).Any(x => currentCondition.HasSameData(x)))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region EventHandler

        protected override void OnAddParameter(object sender, EventArgs e)
        {
            // A null placeholder keeps one condition per view; the base then adds the view.
            Conditions.Add(null);
            base.OnAddParameter(sender, e);
        }

        #endregion // EventHandler

        #region Properties

        /// <summary>
        /// The property views are placed into the same layout that holds the buttons.
        /// </summary>
        protected override Layout PropertiesLayout { get { return _layout; } }

        #endregion //Properties

        #region IMacroConditions

        public List<MacroCondition> Conditions
        {
            // The list is owned by the parent. If ParentView does not implement IMacroConditions,
            // the as-cast gives null and this getter throws.
            get { return(ParentView as IMacroConditions).Conditions; }
        }

        public string ConditionsString
        {
            // Setter only; the value is forwarded to the parent.
            set { (ParentView as IMacroConditions).ConditionsString = value; }
        }

        #endregion //IMacroConditions

        #region Override

        protected override void CreateRequiredParameters()
        {
            base.CreateRequiredParameters();
            if (DataSource != null)
            {
                // Adds one view per condition. The lambda does not use the condition itself; only
                // the count matters.
                Conditions.ForEach(с =>
                {
                    Type viewType;
                    if (AddEndingCondition)
                        viewType = typeof(EventFilterWithEndingConditionPropertyView);
                    else if (AddDeviceFromCondition)
                        viewType = typeof(EventFilterWithDeviceFromConditionPropertyView);
                    else
                        viewType = typeof(EventFilterPropertyView);

                    AddPropertyView(viewType, false);
                });

                // Runs once after all the views have been added.
                UpdateControls();
            }
        }
        #endregion //Override
    }
}
