/*
 * Shows one discovered or manually entered IP device as a row of sub-views (address, model, login
 * and password, archive selector, id and name, geo location), with a side column for the add and
 * remove buttons and three animated status images. SetDeviceData unbinds the previous data object
 * and binds the new one. Unbinding cancels any pending edit delay, detaches handlers and resets
 * the sub-views. A shared frame timer drives processAnimation. The AddingState flags on the device
 * data decide which image shows and whether the buttons and info panel can be used. Sub-view
 * events are raised again as this control's own events.
 */
using Norvivio.Bl.Config;
using Norvivio.Bl.Discovery;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.AnimatedImage;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using EDeviceCategory = Norvivio.Bl.Config.EDeviceCategory;
using System;
using System.Threading;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    /// <summary>
    /// Control representing a device's parameters.
    /// </summary>
    public class DiscoveredIpDeviceView : ThemeableUserControl, IDiscoveredIpDeviceView, IComparable
    {
        /// <summary>
        /// Skin identifiers passed to SimpleImageButton and AnimatedImageBox in
        /// InitializeComponent; LOGO_SKIN_ID is used for the wait image.
        /// </summary>
        public const string ADD_BUTTON_SKIN_ID = "{233f09fd-98a1-4e7d-9670-81550e5f54e0}";
        public const string REMOVE_BUTTON_SKIN_ID = "{38a4eca7-94f5-4956-a2e3-e78f43fc300b}";
        public const string LOGO_SKIN_ID = "{48f082af-6228-4dfa-957b-be8e68f10198}";

        /// <summary>
        /// Resolved from the service locator in the constructor; its Elapsed handler is removed in
        /// Dispose.
        /// </summary>
        private readonly IFrameTimer _frameTimer;
        private AnimatedImageBox _animatedWaitImage;
        private AnimatedImageBox _animatedErrorImage;
        private AnimatedImageBox _animatedFinishImage;
        private SimpleImageButton _removeButton;
        private SimpleImageButton _addButton;
        /// <summary>
        /// True while any AddingState flag is set; it hides the add and remove buttons and disables
        /// the info panel.
        /// </summary>
        private bool _anyAnimationImageVisible;
        /// <summary>
        /// Set by StopAnimation. While true, processAnimation clears the adding state once the
        /// finish or error image reports Stop, and unbindDeviceData resets that state before
        /// switching data.
        /// </summary>
        private bool _stopAnimation;
        /// <summary>
        /// Overwritten by SetDeviceData and SetArchiveSelectorAvailability.
        /// </summary>
        private bool _isArchiveSelectorAvailable = true;
        private IDiscoveredIpDeviceData _deviceData;
        /// <summary>
        /// Non-null only between a read-only bind and the next unbind; cancelling it keeps the
        /// delayed allowEditFields from running against data that was replaced.
        /// </summary>
        private CancellationTokenSource _allowEditTokenSource;

        /// <summary>
        /// Changed only through ProbeInProgress, which forwards it to the model view.
        /// </summary>
        bool _probeInProgress;

        #region Events

        public event EventHandler ViewDataChanged;
        public event EventHandler ViewIpAdressChanged;
        public event EventHandler AutoDetectRequested;
        public event DataEventHandler<EDeviceCategory> DeviceCategoryChangeRequested;
        public event EventHandler AddRequest;
        public event EventHandler RemoveRequest;

        #endregion

        #region IWinFormsControl

        Control IWinFormsControl.Control
        {
            get { return this;  }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Size is assigned before InitializeComponent builds the child layout. ApplyStyle runs
        /// last because it needs the label and panels that InitializeComponent creates.
        /// </summary>
        public DiscoveredIpDeviceView(Size size)
        {
            Size = size;
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            // Clicking the error image clears every adding flag, including the error and its
            // message, so the user dismisses the error and the buttons return.
            _animatedErrorImage.Click += (s, o) =>
                                             {
                                                 resetAnimationState();
                                                 updateAnimationControlsState();
                                             };

            AllowDrop = true;
            // The timer holds a reference to this handler, so Dispose must remove it or ticks
            // would keep reaching a disposed control.
            _frameTimer = DependencyInjector.ServiceLocator.GetInstance<IFrameTimer>();
            _frameTimer.Elapsed += frameTimer_Elapsed;

            applyStyle();
        }

        private void applyStyle()
        {
            _headerLabel.ForeColor = WinFormControlAppearanceSetter.Style.HeaderLabelForeColor;
            _headerLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();

            BackColor = OemUiTuning.HeaderBackColor;

            // Both layout panels get the line color; the 1-pixel gap columns and padding between
            // child views let it show as separator lines.
            _tableLayout.BackColor = _deviceInfoLayoutPanel.BackColor = OemUiTuning.DeviceInfoTableLineColor;
        }
        public IDiscoveredIpDeviceData DeviceData
        {
            get { return _deviceData; }
        }
        /// <summary>
        /// The header label is visible only for an initial entry, so its height counts only then;
        /// with no data or a non-initial entry the result is 0.
        /// </summary>
        public int HeaderSize
        {
            get
            {
                if (_deviceData == null || !_deviceData.IsInitial)
                    return 0;
                return _headerLabel.Height;
            }
        }

        public bool ProbeInProgress
        {
            get => _probeInProgress;
            // Forwards to the model view only on an actual change, so repeated assignments of the
            // same value cost nothing.
            set
            {
                if (_probeInProgress != value)
                {
                    _probeInProgress = value;
                    _modelView.SetProbeState(_probeInProgress);
                }
            }
        }

        /// <summary>
        /// Reads through DeviceData, so device data must be set before Mode, CompareTo or
        /// SetBackground are used.
        /// </summary>
        public IpDeviceSupportedMode Mode
        {
            get { return DeviceData.SupportedMode; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Passing the same reference does nothing. Unbind runs before the field is replaced
        /// because it reads the old data. For example, isArchiveSelectorAvailable true with
        /// category Bridge yields false.
        /// </summary>
        public void SetDeviceData(IDiscoveredIpDeviceData deviceData, bool isArchiveSelectorAvailable, bool editable = true)
        {
            if (_deviceData != deviceData)
            {
                unbindDeviceData();
                _deviceData = deviceData;
                _isArchiveSelectorAvailable = isArchiveSelectorAvailable && _deviceData.Category != EDeviceCategory.Bridge && _deviceData.Category != EDeviceCategory.TrafficDevice;
                bindDeviceData(editable);
            }
        }
        public void HighlightId()
        {
            if (_deviceData != null)
            {
                // The flag is stored on the data as well as the view, so it is carried with the
                // data object.
                _deviceData.HighlightId = true;
                _idNameView.HighlightId();
            }
        }

        public void StopAnimation()
        {
            updateAnimationControlsState(true);
        }

        public void ActivateAnimation()
        {
            updateAnimationControlsState();
        }

        /// <summary>
        /// Shows the status image that matches the AddingState flags. For example, InProgress true
        /// makes the wait image visible, hides add and remove, and disables the info panel. When
        /// all flags are false, all images hide and the controls return.
        /// </summary>
        private void updateAnimationControlsState(bool stopAnimation = false)
        {
            _stopAnimation = stopAnimation;
            var isAddingInProgress = DeviceData.AddingState.InProgress;
            var isAddingFinish = DeviceData.AddingState.Finish;
            var isAddingError = DeviceData.AddingState.Error;
            var isAddingFatalError = DeviceData.AddingState.FatalError;
            _anyAnimationImageVisible = isAddingInProgress || isAddingFinish || isAddingError || isAddingFatalError;
            setAddRemoveButtonsVisibility();
            _animatedWaitImage.Visible = isAddingInProgress;
            // ResetAnimation is called only when the image's visibility is about to flip, not on
            // every refresh.
            if (_animatedFinishImage.Visible != isAddingFinish)
                _animatedFinishImage.ResetAnimation();
            _animatedFinishImage.Visible = isAddingFinish;
            if (_animatedErrorImage.Visible != isAddingError)
                _animatedErrorImage.ResetAnimation();
            _animatedErrorImage.Visible = isAddingError || isAddingFatalError;
            _toolTip.SetToolTip(_animatedErrorImage, DeviceData.AddingState.ErrorMessage);
            _deviceInfoLayoutPanel.Enabled = !_anyAnimationImageVisible;
            Invalidate();
        }

        /// <summary>
        /// With resetError false, the error flag, fatal flag and message are kept, so the error
        /// image stays visible after the refresh.
        /// </summary>
        private void resetAnimationState(bool resetError = true)
        {
            DeviceData.AddingState.InProgress = false;
            DeviceData.AddingState.Finish = false;
            if (resetError)
            {
                DeviceData.AddingState.ErrorMessage = null;
                DeviceData.AddingState.Error = false;
                DeviceData.AddingState.FatalError = false;
            }
        }

        /// <summary>
        /// Runs on every frame timer tick; the model view animates regardless, the images only
        /// while visible.
        /// </summary>
        private void processAnimation()
        {
            _modelView.ProcessAnimation();

            if (_animatedWaitImage.Visible)
            {
                _animatedWaitImage.ProcessAnimation();
            }

            if (_animatedFinishImage.Visible)
            {
                _animatedFinishImage.ProcessAnimation();
                // After StopAnimation, a visible finish image runs until it reports Stop. Then all
                // flags are cleared, every image hides, and the buttons and info panel come back.
                if (_stopAnimation && _animatedFinishImage.Stop)
                {
                    resetAnimationState();
                    updateAnimationControlsState();
                }
            }

            if (_animatedErrorImage.Visible)
            {
                _animatedErrorImage.ProcessAnimation();
                // Error flags and the tooltip message are kept here, so the error remains until
                // the image is clicked.
                if (_stopAnimation && _animatedErrorImage.Stop)
                {
                    resetAnimationState(false);
                    updateAnimationControlsState();
                }
            }
        }
        public void UpdateArchiveSelectorView()
        {
            _archiveSelectorView.UpdateFields();
        }
        public void UpdateIpAddressView()
        {
            _ipAddressView.UpdateFields();
        }
        public void UpdateModelView()
        {
            _modelView.UpdateFields();
        }
        /// <summary>
        /// Login and password flags go to the login view, the port flag to the address view.
        /// </summary>
        public void UpdateReadOnlyProperties(bool isPortEnabled, bool isLoginEnabled, bool isPasswordEnabled)
        {
            _loginAndPasswordView.UpdateReadOnlyProperties(isLoginEnabled, isPasswordEnabled);
            _ipAddressView.UpdateReadOnlyProperties(isPortEnabled);
        }
        public void SetArchiveSelectorAvailability(bool isAvailable)
        {
            _isArchiveSelectorAvailable = isAvailable;
            _archiveSelectorView.IsAvailable = _isArchiveSelectorAvailable;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// bindDeviceData skips the animation refresh while the control is not yet created, so the
        /// first refresh happens here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DeviceData != null)
                updateAnimationControlsState();
        }

        private void ipAddressChanged(object sender, EventArgs e)
        {
            // Unlike the other forwarded events, this one passes the device data rather than the
            // view.
            CallHelper.Call(ViewIpAdressChanged, _deviceData);
        }

        private void modelView_DataChanged(object o, EventArgs e)
        {
            CallHelper.Call(ViewDataChanged, this);
        }

        private void ipAddressView_DeviceCategoryChangeRequested(object sender, DataEventArgs<EDeviceCategory> e)
        {
            CallHelper.Call(this, DeviceCategoryChangeRequested, e.Data);
        }

        #endregion

        #region Implementation details

        /// <summary>
        /// The view whose Mode enum value is greater sorts first. Null or a non-view object also
        /// makes this view sort first; equal modes give 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            DiscoveredIpDeviceView tmpView = obj as DiscoveredIpDeviceView;
            if (tmpView == null || Mode > tmpView.Mode)
                return -1;
            else if (Mode < tmpView.Mode)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// An initial entry always gets the plain control color whatever its mode. A Mode outside
        /// the three listed values leaves the current colors unchanged.
        /// </summary>
        public void SetBackground()
        {
            if (DeviceData.IsInitial)
            {
                _ipAddressView.BackColor = _loginAndPasswordView.BackColor = _idNameView.BackColor = _geoLocationView.BackColor = _modelView.BackColor = _buttonsLayoutPanel.BackColor = _archiveSelectorView.BackColor = OemUiTuning.ControlBackColor;
                return;
            }

            switch (Mode)
            {
                case IpDeviceSupportedMode.Full:
                    _ipAddressView.BackColor = _loginAndPasswordView.BackColor = _idNameView.BackColor = _geoLocationView.BackColor = _modelView.BackColor = _buttonsLayoutPanel.BackColor = _archiveSelectorView.BackColor = OemUiTuning.ReadyArchiveBackColor;
                    break;
                case IpDeviceSupportedMode.Manual:
                    _ipAddressView.BackColor = _loginAndPasswordView.BackColor = _idNameView.BackColor = _geoLocationView.BackColor = _modelView.BackColor = _buttonsLayoutPanel.BackColor = _archiveSelectorView.BackColor = OemUiTuning.FailoverArchiveBackColor;
                    break;
                case IpDeviceSupportedMode.Unsupported:
                    _ipAddressView.BackColor = _loginAndPasswordView.BackColor = _idNameView.BackColor = _geoLocationView.BackColor = _modelView.BackColor = _buttonsLayoutPanel.BackColor = _archiveSelectorView.BackColor = OemUiTuning.ErrorArchiveBackColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does nothing without data. An editable bind subscribes to sub-view events at once. A
        /// read-only bind subscribes and unlocks the address, model and archive fields only after a
        /// 500 ms delay.
        /// </summary>
        private void bindDeviceData(bool editable = true)
        {
            if (DeviceData == null)
                return;
            _headerLabel.Visible = DeviceData.IsInitial;
            // Before the control is created, OnLoad performs this refresh instead.
            if (this.Created)
            {
                updateAnimationControlsState();
            }
            initializeAddRemoveButtons();
            bindDataToControls(editable);
            SetBackground();

            if (editable)
            {
                subcribeToControls();
                return;
            }

            // The token is cancelled and disposed in unbindDeviceData if the data changes before
            // the delay ends.
            _allowEditTokenSource = new CancellationTokenSource();
            CallHelper.Delay(500, allowEditFields, _allowEditTokenSource.Token);
        }


        /// <summary>
        /// Only the address, model and archive selector views take the editable flag; the rest
        /// always bind the same way.
        /// </summary>
        private void bindDataToControls(bool isEditable)
        {
            _ipAddressView.Bind(DeviceData, isEditable);
            _modelView.Bind(DeviceData, isEditable);
            _archiveSelectorView.Bind(DeviceData, _isArchiveSelectorAvailable, isEditable);
            _loginAndPasswordView.Bind(DeviceData);
            _idNameView.Bind(DeviceData);
            _geoLocationView.Bind(DeviceData);
        }

        /// <summary>
        /// Unlocks the three views that were bound read-only and starts forwarding their events.
        /// </summary>
        private void allowEditFields()
        {
            _ipAddressView.IsEditable = true;
            _modelView.IsEditable = true;
            _archiveSelectorView.IsEditable = true;
            subcribeToControls();
        }

        /// <summary>
        /// Must stay in step with the detachments in unbindDeviceData. Every SetDeviceData call
        /// unbinds first, so handlers are not attached twice.
        /// </summary>
        private void subcribeToControls()
        {
            _modelView.DataChanged += modelView_DataChanged;
            _modelView.AutoDetectRequested += autoDetectRequested;
            _ipAddressView.DeviceCategoryChangeRequested += ipAddressView_DeviceCategoryChangeRequested;
            _ipAddressView.AutoDetectRequested += autoDetectRequested;
            _ipAddressView.IpAddressChanged += ipAddressChanged;
            _loginAndPasswordView.AutoDetectRequested += autoDetectRequested;
        }

        /// <summary>
        /// Does nothing when no data is bound, so the first SetDeviceData call skips it.
        /// </summary>
        private void unbindDeviceData()
        {
            if (DeviceData == null)
                return;
            if (_allowEditTokenSource != null)
            {
                _allowEditTokenSource.Cancel();
                _allowEditTokenSource.Dispose();
                _allowEditTokenSource = null;
            }
            if (_stopAnimation)
            {
                // If the finish state was reached, every flag is cleared. Otherwise the error
                // flags survive, and only InProgress and Finish are cleared.
                resetAnimationState(DeviceData.AddingState.Finish);
                _stopAnimation = false;
            }
            _modelView.DataChanged -= modelView_DataChanged;
            _modelView.AutoDetectRequested -= autoDetectRequested;
            _ipAddressView.DeviceCategoryChangeRequested -= ipAddressView_DeviceCategoryChangeRequested;
            _ipAddressView.AutoDetectRequested -= autoDetectRequested;
            _ipAddressView.IpAddressChanged -= ipAddressChanged;
            _loginAndPasswordView.AutoDetectRequested -= autoDetectRequested;

            // Clears what each sub-view showed for the old data before the next Bind.
            _idNameView.ResetView();
            _geoLocationView.ResetView();
            _loginAndPasswordView.ResetView();
            _archiveSelectorView.ResetView();
            _modelView.ResetView();
            _ipAddressView.ResetView();
        }

        /// <summary>
        /// Auto-detect requests from the model, address and login views all reach listeners through
        /// this one event.
        /// </summary>
        private void autoDetectRequested(object sender, EventArgs e)
        {
            CallHelper.Call(this, AutoDetectRequested);
        }
        #endregion

        private void initializeAddRemoveButtons()
        {
            setAddRemoveButtonsVisibility();
        }
        
        /// <summary>
        /// Remove is never shown for an initial entry. For example, a non-initial entry with no
        /// adding flags shows both buttons, while an initial one shows only add.
        /// </summary>
        private void setAddRemoveButtonsVisibility()
        {
            _addButton.Visible = !_anyAnimationImageVisible;
            _removeButton.Visible = !_anyAnimationImageVisible && !DeviceData.IsInitial;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(AddRequest, this);
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(RemoveRequest, this);
        }

        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            processAnimation();
        }

        /// <summary>
        /// Unbinding first cancels a pending edit delay and detaches sub-view handlers before the
        /// child controls are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                unbindDeviceData();
                _frameTimer.Elapsed -= frameTimer_Elapsed;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Designer

        /// <summary>
        /// Child controls created in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private NonFlickerTableLayoutPanel _tableLayout;
        private IpAddressView _ipAddressView;
        private ModelView _modelView;
        private LoginPassword _loginAndPasswordView;
        private IdNameView _idNameView;
        private GeoLocationView _geoLocationView;
        private ArchiveSelectorView _archiveSelectorView;
        private NonFlickerTableLayoutPanel _buttonsLayoutPanel;
        private NonFlickerTableLayoutPanel _deviceInfoLayoutPanel;
        private System.Windows.Forms.Label _headerLabel;
        private System.Windows.Forms.ToolTip _toolTip;

        /// <summary>
        /// Builds two columns: the info panel and a 34-pixel button column. The info panel has
        /// eleven columns; the six sub-views sit at even indices, with 1-pixel columns between
        /// them. The add button and all three animated images share the first cell of the button
        /// column, and visibility decides which one shows. The remove button sits in the second
        /// row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._buttonsLayoutPanel = new NonFlickerTableLayoutPanel();
            this._deviceInfoLayoutPanel = new NonFlickerTableLayoutPanel();
            this._tableLayout = new NonFlickerTableLayoutPanel();
            this._ipAddressView = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.IpAddressView();
            this._modelView = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.ModelView();
            this._loginAndPasswordView = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.LoginPassword();
            this._archiveSelectorView = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.ArchiveSelectorView();
            this._idNameView = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.IdNameView();
            this._geoLocationView = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.GeoLocationView();
            this._headerLabel = new System.Windows.Forms.Label();
            this._buttonsLayoutPanel.SuspendLayout();
            this._tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationController_SearchObject_AddManually;
            this._headerLabel.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this._headerLabel.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // _buttonsLayoutPanel
            // 
            this._buttonsLayoutPanel.ColumnCount = 1;
            this._buttonsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonsLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonsLayoutPanel.Padding = new System.Windows.Forms.Padding(1, 4, 1, 4);
            this._deviceInfoLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._buttonsLayoutPanel.Name = "_buttonsLayoutPanel";
            this._buttonsLayoutPanel.RowCount = 2;
            this._buttonsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this._buttonsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonsLayoutPanel.TabIndex = 5;
            this._buttonsLayoutPanel.MinimumSize = new Size(32, 32);
            this._buttonsLayoutPanel.Enabled = true;
            this._buttonsLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            // 
            // _tableLayout
            // 
            this._tableLayout.ColumnCount = 2;
            this._tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this._tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayout.Enabled = true;
            this._tableLayout.Location = new System.Drawing.Point(0, 0);
            this._tableLayout.Name = "_tableLayout";
            this._tableLayout.RowCount = 1;
            this._tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayout.Size = new System.Drawing.Size(789, 92);
            this._tableLayout.TabIndex = 0;
            this._tableLayout.Controls.Add(this._deviceInfoLayoutPanel, 0, 0);
            this._tableLayout.Controls.Add(this._buttonsLayoutPanel, 1, 0);
            this._tableLayout.Padding = new System.Windows.Forms.Padding(1);
            // 
            // _deviceInfoLayoutPanel
            // 
            this._deviceInfoLayoutPanel.ColumnCount = 11;
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this._deviceInfoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17F));
            this._deviceInfoLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deviceInfoLayoutPanel.Padding = new System.Windows.Forms.Padding(0);
            this._deviceInfoLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._deviceInfoLayoutPanel.Name = "_deviceParamLayoutPanel";
            this._deviceInfoLayoutPanel.RowCount = 1;
            this._deviceInfoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._deviceInfoLayoutPanel.TabIndex = 5;
            this._deviceInfoLayoutPanel.Controls.Add(this._ipAddressView, 0, 0);
            this._deviceInfoLayoutPanel.Controls.Add(this._modelView, 2, 0);
            this._deviceInfoLayoutPanel.Controls.Add(this._loginAndPasswordView, 4, 0);
            this._deviceInfoLayoutPanel.Controls.Add(this._archiveSelectorView, 6, 0);
            this._deviceInfoLayoutPanel.Controls.Add(this._idNameView, 8, 0);
            this._deviceInfoLayoutPanel.Controls.Add(this._geoLocationView, 10, 0);
            // 
            // _ipAddressView
            // 
            this._ipAddressView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ipAddressView.Margin = new System.Windows.Forms.Padding(0);
            this._ipAddressView.Name = "_ipAddressView";
            this._ipAddressView.TabIndex = 0;
            // 
            // _modelView
            // 
            this._modelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._modelView.Margin = new System.Windows.Forms.Padding(0);
            this._modelView.Name = "_modelView";
            this._modelView.TabIndex = 1;
            // 
            // _loginAndPasswordView
            // 
            this._loginAndPasswordView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginAndPasswordView.Margin = new System.Windows.Forms.Padding(0);
            this._loginAndPasswordView.Name = "_loginAndPasswordView";
            this._loginAndPasswordView.TabIndex = 2;
            // 
            // _archiveSelectorView
            // 
            this._archiveSelectorView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._archiveSelectorView.Margin = new System.Windows.Forms.Padding(0);
            this._archiveSelectorView.Name = "_archiveSelectorView";
            this._archiveSelectorView.TabIndex = 3;
            // 
            // _idNameView
            // 
            this._idNameView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._idNameView.Margin = new System.Windows.Forms.Padding(0);
            this._idNameView.Name = "_idNameView";
            this._idNameView.TabIndex = 4;
            // 
            // _geoLocationView
            // 
            this._geoLocationView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._geoLocationView.Margin = new System.Windows.Forms.Padding(0);
            this._geoLocationView.Name = "_geoLocationView";
            this._geoLocationView.TabIndex = 5;

            // 
            // _addButton
            // 
            this._addButton = new SimpleImageButton(ADD_BUTTON_SKIN_ID);
            this._addButton.Name = "_addButton";
            this._addButton.Dock = DockStyle.Fill;
            this._addButton.TabIndex = 6;
            this._addButton.Margin = new System.Windows.Forms.Padding(0);
            this._addButton.Click += addButton_Click;
            this._buttonsLayoutPanel.Controls.Add(this._addButton, 0, 0);
            // 
            // _removeButton
            // 
            this._removeButton = new SimpleImageButton(REMOVE_BUTTON_SKIN_ID);
            this._removeButton.Name = "_removeButton";
            this._removeButton.TabIndex = 7;
            this._removeButton.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this._removeButton.Click += removeButton_Click;
            this._buttonsLayoutPanel.Controls.Add(this._removeButton, 0, 1);

            // 
            // _animatedWaitImage
            // 
            this._animatedWaitImage = new AnimatedImageBox(LOGO_SKIN_ID, true);
            this._animatedWaitImage.Margin = new System.Windows.Forms.Padding(1);
            this._animatedWaitImage.Visible = false;
            this._buttonsLayoutPanel.Controls.Add(this._animatedWaitImage, 0, 0);
            // 
            // _animatedFinishImage
            // 
            this._animatedFinishImage = new AnimatedImageBox("{4AC4217E-56F5-4389-AFF5-3A3062971FF2}", false);
            this._animatedFinishImage.Margin = new System.Windows.Forms.Padding(1);
            this._animatedFinishImage.Visible = false;
            this._buttonsLayoutPanel.Controls.Add(this._animatedFinishImage, 0, 0);
            // 
            // _animatedErrorImage
            // 
            this._animatedErrorImage = new AnimatedImageBox("{0B9C1C49-BDFD-4673-9EED-39E008EC2BE9}", false);
            this._animatedErrorImage.Margin = new System.Windows.Forms.Padding(1);
            this._animatedErrorImage.Visible = false;
            this._buttonsLayoutPanel.Controls.Add(this._animatedErrorImage, 0, 0);
            // 
            // DiscoveredIpDeviceView
            // 
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "DiscoveredIpDeviceView";
            this.Controls.Add(this._tableLayout);
            this.Controls.Add(this._headerLabel);
            this._tableLayout.ResumeLayout();
            this._buttonsLayoutPanel.ResumeLayout();
            this.ResumeLayout();

        }
        #endregion
    }
}
