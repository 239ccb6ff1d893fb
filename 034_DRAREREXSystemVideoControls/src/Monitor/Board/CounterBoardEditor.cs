/*
 * Extends the shared event-filter editor with counter-board parameters: an averaging factor picked
 * from 1 to 100 and an averaging interval unit chosen from a combobox. User changes to either
 * control raise AveragingIntervalFactorChanged or AveragingIntervalChanged. Setting Factor or
 * Interval in code updates the controls instead. The unit list comes from getSpans, a fixed map
 * from each interval value to its localized label. That map fills the combobox and also turns an
 * Interval value back into display text. The three controls form one row in the base class's
 * custom-parameters container, placed below the base class's add-filter button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Combobox;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public class CounterBoardEditor : BaseEventFilterEditor, ICounterBoardEditor
    {
        #region Constants
        /// <summary>
        /// This is the minimum height handed to the base class for the custom-parameters area that
        /// holds the interval row.
        /// </summary>
        private const int MINIMAL_COUNTER_BOARD_PARAMS_HEIGHT = 30;
        #endregion

        #region Fields
        private ILabel _averagingIntervalLabel;
        private INumberPicker _numberPicker;
        private ICombobox _intervalBox;
        /// <summary>
        /// This field holds the selected unit. It is written by the Interval setter and by combobox
        /// selection, and it is read back through Interval.
        /// </summary>
        private AveragingIntervalType _interval;

        #endregion

        #region Constructors
        public CounterBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory)
        {
            createIntervalControls();
            CustomParamsMinimalHeight = MINIMAL_COUNTER_BOARD_PARAMS_HEIGHT;
            BoardTitle = DRAREREX.Framework.UI.LocalizableResources.StringResources.CounterBoardEditor_Title;
            setConstraints();  
        }
        #endregion

        #region Event
        public event EventHandler AveragingIntervalChanged;

        public event EventHandler AveragingIntervalFactorChanged;

        #endregion

        #region Public Properties
        public AveragingIntervalType Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                // Assigning the current value does nothing. A new value updates the field and the
                // combobox text but does not raise AveragingIntervalChanged.
                if (_interval != value)
                {
                    _interval = value;
                    // The label is looked up in a freshly built map. A value that is not one of
                    // the five mapped units would make the dictionary indexer throw
                    // KeyNotFoundException.
                    _intervalBox.Text= getSpans()[_interval];
                }
            }
        }

        /// <summary>
        /// The factor has no storage of its own. It lives in the number picker, so writes are
        /// subject to the picker's 1–100 constraints.
        /// </summary>
        public int Factor
        {
            get { return _numberPicker.Value; }
            set { _numberPicker.Value = value; }
        }
        
        #endregion

        #region Public Methods
        
        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            return new List<BoardViewState>();
        }

        #endregion

        #region Private Methods

        private void setConstraints()
        {
            // The label sits 9 units from the container's left edge. The picker and combobox
            // follow directly to its right with no gap, and all three are centred on the combobox.
            CustomParamsLayout.SetConstraint(Edge.Left, _averagingIntervalLabel, 9, Edge.Left, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.VerticalCenter, _averagingIntervalLabel, 0, Edge.VerticalCenter, _intervalBox);

            CustomParamsLayout.SetConstraint(Edge.Left, _numberPicker, 0, Edge.Right, _averagingIntervalLabel);
            CustomParamsLayout.SetConstraint(Edge.VerticalCenter, _numberPicker, 0, Edge.VerticalCenter, _intervalBox);
            
            CustomParamsLayout.SetConstraint(Edge.Left, _intervalBox, 0, Edge.Right, _numberPicker);
            // Only the combobox is tied vertically, 2 units below the base class's add-filter
            // button. The other two controls follow it through their centre constraints.
            CustomParamsLayout.SetConstraint(Edge.Top, _intervalBox, 2, Edge.Bottom, _addFilterElementButton);
        }

        private void numberPicker_ValueChanged(object sender, EventArgs e)
        {
            onCountChanged();
        }

        private void createIntervalControls()
        {
            _numberPicker = ControlsFactory.CreateNumberPicker();
            // The size handler is hooked before anything else, so that the picker is resized from
            // its skin image whenever a skin is applied.
            _numberPicker.SkinApplied += numberPicker_SkinApplied;
            // The range is set before the initial value of 1, so that value falls inside the
            // constraints. ValueChanged is hooked only afterwards, so this setup raises no factor
            // event.
            _numberPicker.SetMinMaxConstraints(1, 100);
            _numberPicker.Value = 1;
            _numberPicker.ValueChanged += numberPicker_ValueChanged;
            CustomParamsContainer.Controls.Add(_numberPicker);

            _averagingIntervalLabel = ControlsFactory.CreateLabel(NAME_DESCRIPTION_SKIN_ID);
            _averagingIntervalLabel.Text = StringResources.CounterBoardEditor_AveragingInterval;
            CustomParamsContainer.Controls.Add(_averagingIntervalLabel);
      

            // The combobox is constructed directly with a new renderer from the factory. Its
            // visible text is read-only and items cannot be removed, so the only way to change it
            // is to pick one of the supplied units.
            _intervalBox = new Combobox(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory, true);
            _intervalBox.Size = new Size(100, 26);
            _intervalBox.ItemSelected += listView_SelectedIndexChanged;
            _intervalBox.PossibleLayers = new List<IGraphicControlLayer>
                                                  {
                                                      ControlsFactory.LayerFactory.GetVideoElementsLayer()
                                                  };
            _intervalBox.IsItemRemovable = false;
            _intervalBox.IsTextReadonly = true;
            CustomParamsContainer.Controls.Add(_intervalBox);
            
            
            fillListView();

        }

        private void fillListView()
        {
            // The same map supplies both the items and the initial text, so the combobox first
            // shows the Minutes label.
            var spans = getSpans();
            _intervalBox.UpdateComboboxItems(spans);
            _intervalBox.Text = spans[AveragingIntervalType.Minutes];
        }

        /// <summary>
        /// A new dictionary with exactly five entries is built on each call. Keys are the interval
        /// values boxed as object, which matches what the combobox hands back in DataEventArgs.
        /// </summary>
        private static IDictionary<object, string> getSpans()
        {
            var intervalsDictionary = new Dictionary<object, string>();
            intervalsDictionary.Add(AveragingIntervalType.Minutes, StringResources.CounterBoardEditor_AveragingInterval_Minutes);
            intervalsDictionary.Add(AveragingIntervalType.Hours, StringResources.CounterBoardEditor_AveragingInterval_Hours);
            intervalsDictionary.Add(AveragingIntervalType.Days, StringResources.CounterBoardEditor_AveragingInterval_Days);
            intervalsDictionary.Add(AveragingIntervalType.Weeks, StringResources.CounterBoardEditor_AveragingInterval_Weeks);
            intervalsDictionary.Add(AveragingIntervalType.Monthes, StringResources.CounterBoardEditor_AveragingInterval_Month);
            
            return intervalsDictionary;
        }

        private void numberPicker_SkinApplied(object sender, EventArgs e)
        {
            // The picker takes the pixel size of its skin's background image.
            _numberPicker.Size = ResourceManager.GetResourceSize(_numberPicker.BackgroundImage);
        }

        private void listView_SelectedIndexChanged(object sender, DataEventArgs<object> e)
        {
            // The selected item's key is cast straight back to the interval type and stored,
            // bypassing the Interval setter, and then AveragingIntervalChanged is raised.
            var interval = ((AveragingIntervalType) e.Data);
            _interval = interval;
            
            onAveragingIntervalChanged();
        }

        private void onCountChanged()
        {
            // Raises the factor event with this editor as the sender, through the shared
            // CallHelper.
            CallHelper.Call(AveragingIntervalFactorChanged, this);
        }

        private void onAveragingIntervalChanged()
        {
            CallHelper.Call(AveragingIntervalChanged, this);
        }

        #endregion
    }
}
