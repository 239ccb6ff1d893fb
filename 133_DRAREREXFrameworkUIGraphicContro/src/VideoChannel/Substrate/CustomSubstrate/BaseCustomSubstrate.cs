/*
 * Provides an overlay widget for a selected video control, laid out with a spring layout, that
 * holds a right-edge toolbar: immersion, zoom-in and zoom-out buttons, plus a default and a
 * minimized video state switcher. The constructor creates the toolbar elements and then constrains
 * them, and subclasses can replace both steps. Activate tracks the chosen control's SizeChanged
 * event and attaches or detaches the toolbar according to the button-dock setting and the OEM
 * vendor flag. It then chooses which switcher fits the control's height. A padding value from
 * GetControlPadding is cached, and ControlPaddingChanged is raised only when it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public abstract partial class BaseCustomSubstrate : Widget.Widget, IBaseCustomSubstrate
    {
        #region Constants

        /// <summary>
        /// Skin identifiers handed to the controls factory when each toolbar element is built;
        /// derived substrates reuse the mode and time compressor ids for their own buttons.
        /// </summary>
        public const string ZOOM_IN_BUTTON_SKIN_ID = "{FB520F58-89A9-421a-96F3-8C4D1C5025C4}";
        public const string ZOOM_OUT_BUTTON_SKIN_ID = "{1C861304-9ABD-42ee-9B46-19339EC7DDCA}";
        public const string SWITCH_ON_IMMERSION_BUTTON_SKIN_ID = "{E637D11C-3CC5-4736-B9E3-B62B06AA9264}";
        public const string TIME_COMPRESSOR_TAB_SKIN_ID = "{1C3F1418-535E-4993-AB9E-FE7380E59034}";
        public const string TIME_COMPRESSOR_EXIT_TAB_SKIN_ID = "{49D8B804-F334-4EEE-BFAC-960673EF3BFD}";
        public const string MODE_BUTTON_SKIN_ID = "{F00E83EA-1AFE-43C5-A7EA-37B241799F02}";

        #endregion

        #region Fields

        /// <summary>
        /// Assigned as this widget's Layout in the constructor, so every constraint set through it
        /// positions children of this substrate.
        /// </summary>
        protected readonly SpringLayout SpringLayout;
        protected readonly IGraphicControlsFactory ControlsFactory;
        /// <summary>
        /// Created in CreateToolbarElements; a subclass that replaces that method without calling
        /// base leaves both null, which the size handler checks for.
        /// </summary>
        protected IVideoStateSwitcher DefaultVideoStateSwitcher;
        protected IVideoStateSwitcher MinimizedVideoStateSwitcher;

        #endregion

        #region Properties

        /// <summary>
        /// Each concrete substrate decides which monitor view modes and channels it serves.
        /// </summary>
        public abstract bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel);

        public int ToolbarButtonsWidth
        {
            // The outside toolbar column is 18 wide only when buttons dock outside and the vendor
            // is not Lorrifen; otherwise it is 0.
            get { return IsAllowOutsideScreenControls && !OemSpecialVendors.IsLorrifen ? 18 : 0; }
        }

        protected Padding ControlPadding { get; private set; }

        #region Common

        public ISimpleButton ZoomInButton { get; private set; }
        public ISimpleButton ZoomOutButton { get; private set; }
        public ISimpleButton ImmersionInButton { get; private set; }
        public IVideoStateSwitcher VideoStateSwitcher { get; private set; }
        /// <summary>
        /// Reads the current Controls collection each time, so switchers removed by Activate drop
        /// out of this sequence and out of the constraint and visibility loops.
        /// </summary>
        public IEnumerable<IVideoStateSwitcher> VideoStateSwitchers
        {
            get { return Controls.OfType<IVideoStateSwitcher>(); }
        }

        #endregion

        /// <summary>
        /// Set by Activate and cleared by Deactivate; the size handler treats null as "nothing to
        /// fit" and leaves every switcher hidden.
        /// </summary>
        protected ISelectableControl SelectedControl { get; set; }
        protected bool IsAllowOutsideScreenControls
        {
            // Looks up the configuration through the service locator on each read, so a changed
            // dock style is picked up on the next Activate or width query.
            get { return (ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Outside); }
        }

        protected bool IsAllowOnScreenControls
        {
            get { return ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Outside; }
        }

        #endregion Properties

        /// <summary>
        /// Order matters: Layout must be the spring layout and the buttons must exist before
        /// SetElementsConstraints references them; both virtual steps run before any derived
        /// constructor body.
        /// </summary>
        protected BaseCustomSubstrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory.LayerFactory)
        {
            ControlsFactory = Guard.ArgumentNotNull(factory, "factory");
            SpringLayout = new SpringLayout();
            Layout = SpringLayout;
            CreateToolbarElements();
            SetElementsConstraints();
            Layer = LayerFactory.GetVideoElementsLayer();
        }

        #region Methods

        public virtual void Activate(ISelectableControl control, IVideoChannel channel)
        {
            if (control == null)
                return;

            // Detaches the handler from the previous control so its resizes no longer change the
            // switcher choice.
            if (SelectedControl != null)
                SelectedControl.SizeChanged -= selectedObject_SizeChanged;

            SelectedControl = control;
            SelectedControl.SizeChanged += selectedObject_SizeChanged;
            if (!OemSpecialVendors.IsLorrifen && IsAllowOutsideScreenControls)
            {
                // Either switcher being present marks the toolbar as attached, which keeps the
                // elements from being added twice.
                if (!controlHasVideoStateSwitcher())
                {
                    Controls.Add(ZoomInButton);
                    Controls.Add(ZoomOutButton);
                    Controls.Add(ImmersionInButton);
                    Controls.Add(DefaultVideoStateSwitcher);
                    Controls.Add(MinimizedVideoStateSwitcher);
                    // Constraints are set again after the elements are added back.
                    SetElementsConstraints();
                }
            }
            else
            {
                // Lorrifen or on-monitor docking removes the toolbar from this overlay entirely.
                if (controlHasVideoStateSwitcher())
                {
                    Controls.Remove(ZoomInButton);
                    Controls.Remove(ZoomOutButton);
                    Controls.Remove(ImmersionInButton);
                    Controls.Remove(DefaultVideoStateSwitcher);
                    Controls.Remove(MinimizedVideoStateSwitcher);
                }
            }

            // Runs the size logic at once so the visible switcher matches the new control's
            // current height without waiting for a resize.
            selectedObject_SizeChanged(SelectedControl, EventArgs.Empty);
        }

        /// <summary>
        /// After this the size handler returns early, so any later call hides all switchers and
        /// clears VideoStateSwitcher.
        /// </summary>
        public virtual void Deactivate()
        {
            SelectedControl = null;
        }

        public event EventHandler ControlPaddingChanged;

        /// <summary>
        /// Padding compares all four sides, so the event fires only on a real change and repeated
        /// calls with the same result are silent.
        /// </summary>
        public void UpdateControlPadding()
        {
            Padding updatedPadding = GetControlPadding();
            if (ControlPadding != updatedPadding)
            {
                ControlPadding = updatedPadding;
                onSelectedControlPaddingChanged();
            }
        }

        /// <summary>
        /// Default is no padding; subclasses override it to reserve space around the selected
        /// control.
        /// </summary>
        public virtual Padding GetControlPadding()
        {
            return Padding.Empty;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Builds the three buttons and both switchers and adds them all to Controls; the immersion
        /// button starts hidden.
        /// </summary>
        protected virtual void CreateToolbarElements()
        {
            ZoomInButton = ControlsFactory.CreateSimpleButton(ZOOM_IN_BUTTON_SKIN_ID);
            ZoomInButton.AutoSize = true;
            ZoomInButton.ToolTipInfo.Title = StringResources.ZoomInButton_ToolTipTitle;

            ZoomOutButton = ControlsFactory.CreateSimpleButton(ZOOM_OUT_BUTTON_SKIN_ID);
            ZoomOutButton.AutoSize = true;
            ZoomOutButton.ToolTipInfo.Title = StringResources.ZoomOutButton_ToolTipTitle;

            ImmersionInButton = ControlsFactory.CreateSimpleButton(SWITCH_ON_IMMERSION_BUTTON_SKIN_ID);
            ImmersionInButton.AutoSize = true;
            ImmersionInButton.ToolTipInfo.Title = StringResources.VideoChannelSubstrate_ImmersionButton_ToolTipTitle;
            ImmersionInButton.IsVisible = false;

            DefaultVideoStateSwitcher = ControlsFactory.CreateVideoStateSwitcher();
            MinimizedVideoStateSwitcher = ControlsFactory.CreateMinimizedVideoStateSwitcher();

            Controls.Add(ZoomInButton);
            Controls.Add(ZoomOutButton);
            Controls.Add(ImmersionInButton);
            Controls.Add(DefaultVideoStateSwitcher);
            Controls.Add(MinimizedVideoStateSwitcher);
        }

        /// <summary>
        /// Stacks immersion, zoom-in and zoom-out downward from the top-right corner, and pins
        /// every attached switcher to the bottom edge, right-aligned with the zoom-in button.
        /// </summary>
        protected virtual void SetElementsConstraints()
        {
            // toolbar BUTTONS LAYOUT
            SpringLayout.SetConstraint(Edge.Top, ImmersionInButton, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Right, ImmersionInButton, 0, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, ZoomInButton, 0, Edge.Bottom, ImmersionInButton);
            SpringLayout.SetConstraint(Edge.Right, ZoomInButton, 0, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, ZoomOutButton, 0, Edge.Bottom, ZoomInButton);
            SpringLayout.SetConstraint(Edge.Right, ZoomOutButton, 0, Edge.Right, ZoomInButton);

            VideoStateSwitchers.ForEach(v =>
            {
                SpringLayout.SetConstraint(Edge.Bottom, v, 0, Edge.Bottom, this);
                SpringLayout.SetConstraint(Edge.Right, v, 0, Edge.Right, ZoomInButton);
            });
        }

        #endregion

        #region Private methods

        private void onSelectedControlPaddingChanged()
        {
            CallHelper.Call(ControlPaddingChanged, this);
        }

        private bool controlHasVideoStateSwitcher()
        {
            return Controls.Contains(DefaultVideoStateSwitcher) || Controls.Contains(MinimizedVideoStateSwitcher);
        }

        private void selectedObject_SizeChanged(object sender, EventArgs e)
        {
            // Hides every switcher and clears the choice first, so an early return below leaves
            // none shown.
            VideoStateSwitchers.ForEach(c => c.IsVisible = false);
            VideoStateSwitcher = null;

            if (SelectedControl == null || DefaultVideoStateSwitcher == null || MinimizedVideoStateSwitcher == null)
                return;

            // Example: buttons 20 high each give 60; with the default switcher at 80 and the
            // minimized one at 40, a 130 control with bottom padding 10 gives 140 ≥ 140 and picks
            // default, 110 picks minimized (≥ 100), and 90 shows neither.
            int controlHeight = ImmersionInButton.Height + ZoomInButton.Height + ZoomOutButton.Height;
            int realControlHeight = SelectedControl.Height + ControlPadding.Bottom;
            if (realControlHeight >= DefaultVideoStateSwitcher.Height + controlHeight)
                VideoStateSwitcher = DefaultVideoStateSwitcher;
            else if (realControlHeight >= MinimizedVideoStateSwitcher.Height + controlHeight)
                VideoStateSwitcher = MinimizedVideoStateSwitcher;

            if (VideoStateSwitcher != null)
                VideoStateSwitcher.IsVisible = true;
        }

        #endregion
    }
}
