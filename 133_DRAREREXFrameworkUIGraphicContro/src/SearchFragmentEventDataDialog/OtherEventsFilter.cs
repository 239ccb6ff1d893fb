using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog;
using DRAREREX.Framework.UI.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.SearchFragmentEventDataDialog
{
    /// <summary>
    /// Other event filter widget
    /// </summary>
    public class OtherEventsFilter : AbstractEventFilterView, IOtherEventsFilter
    {
        #region Fields

        private IToggleButton _detectorEvents;
        private IToggleButton _startArchiveFragment;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OtherEventsFilter"/> class
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="renderer">Renderer for control</param>
        /// <param name="factory">UI control's factory</param>
        public OtherEventsFilter(string skinId, IGraphicControlRenderer renderer, IUIControlsFactory factory)
            : base(skinId, EventFilter.None ,renderer, factory) {
            // Both check boxes and their labels have to exist before any style is applied, because
            // ArrangeFilterControls uses them.
            initializeControls();
        }
         
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Makes a custom arrange of controls in <see cref="T:EventFilterView"/>
        /// </summary>
        protected override void ArrangeFilterControls() {           
            // ArrangeFilterControls reads Style, and the Style setter calls it straight after
            // assigning, so a null style reaching this point throws.
            Padding = Style.GroupPadding;
            ArrangeCheckBox(_detectorEvents, Style.CheckBoxMargin, this, null);
            // Passing _detectorEvents as the previous control places this check box after the
            // detector check box; the first check box gets null instead.
            ArrangeCheckBox(_startArchiveFragment,Style.CheckBoxMargin, this, _detectorEvents);
            foreach (var pair in LabelsForCheckBoxes) {
                SetConstraintsToLabel(SpringLayout, this, pair.Key, pair.Value);
                SetConstraintsToLabel(SpringLayout, this, pair.Key, pair.Value);
            }
        } 
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets event filter styles
        /// </summary>
        public override IEventFilterStyle Style
        {
            get { return base.Style; }
            // The controls are rearranged on every style assignment so that the margins and
            // padding follow the new style.
            set { base.Style = value;ArrangeFilterControls(); }
        }

        /// <summary>
        /// Gets or sets value about detector events
        /// </summary>
        public bool IsDetectorEventsApplicable
        {
            get { return _detectorEvents.IsToggleOn; }
            set { _detectorEvents.IsToggleOn = value; }
        }
        /// <summary>
        /// Gets or sets value about starting archive fragment
        /// </summary>
        public bool IsStartFragmentApplicable
        {
            get { return _startArchiveFragment.IsToggleOn; }
            set { _startArchiveFragment.IsToggleOn = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Methods that process action, when check box is clicked 
        /// </summary>
        /// <param name="checkBox">button, that was clicked</param>
        protected override void CheckBoxClickProcess(IToggleButton checkBox) {
        }

        private void initializeControls() {
            _detectorEvents = CreateCheckBox();
            CreateLabel(StringResources.EventsFilterDialog_DetectorEvents, _detectorEvents, out _);
            _startArchiveFragment = CreateCheckBox();
            CreateLabel(StringResources.EventsFilterDialog_StartRecords, _startArchiveFragment, out _);
        }
        #endregion       
    }
}
