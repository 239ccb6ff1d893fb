/*
 * A toolbar widget whose scrollable tab strip is delegated to a setting-button container, with
 * exit, info, user-name, change-password and node-statistics buttons arranged right to left by a
 * SpringLayout. Tab operations are forwarded to the container. When the client width is below the
 * container's preferred width, left and right scroll buttons are added. Holding one drives a
 * per-frame animation that shifts a constant spring offsetting the container inside a clipped
 * panel. Clicking the user name slides a change-password button out on frame-timer ticks, and a
 * later global mouse down collapses it. setConstraints rebuilds every constraint whenever sizes or
 * visibility change.
 */
using DRAREREX.Framework.BaseUtils.Logging;
namespace DRAREREX.Framework.UI.GraphicControls.SystemToolbar
{
    using global::System;
    using global::System.Drawing;
    using global::System.IO;
    using global::System.Windows.Forms;
    using BaseUtils.WindowsRegistry;
    using BusinessLayer.Contracts;
    using BusinessLayer.Utility;
    using Layouts.Springs;
    using Layouts;
    using LocalizableResources;
    using Framework.Utility.Portability;
    using Utility.Theme;
	using Contracts;
	using Contracts.Factories;
	using Contracts.GraphicControls;
	using Contracts.GraphicControls.Button;
	using Contracts.GraphicControls.SystemToolbar;
	using Contracts.GraphicControls.TabbedToolbar;
	using Contracts.GraphicControls.Widget;
	using Contracts.LayoutManager;
	using Contracts.ThemeManagement;
	using Utility;
	using Framework.BaseUtils;
	using Framework.Utility;
	using Framework.Utility.DependencyInjector;
	using Framework.Utility.CustomUIA;

    public class SystemToolbar : Widget.Widget, ISystemToolbar, IContentPanel
	{
		/// <summary>
		/// Subscriptions go straight to the button container, which createControls builds in the
		/// constructor, so adding a handler works as soon as the toolbar exists.
		/// </summary>
		public event DataEventHandler<ConfigurationTabs> TabSelected
		{
			add { _buttonsContainer.TabSelected += value; }
			remove { _buttonsContainer.TabSelected -= value; }
		}
		public event EventHandler Exit;

	    public const string LEFT_SCROLL_SIMPLE_BUTTON_SKIN_ID = "{D4093242-404E-4c0f-9D55-63D2B74206C4}";
	    public const string RIGHT_SCROLL_SIMPLE_BUTTON_SKIN_ID = "{9A92BBF6-1914-494f-AAC9-F905CF1DDF4E}";
	    public const string EXIT_BUTTON_SKIN_ID = "{2DE76208-55A9-4974-835D-71D4BA10F5C2}";
	    public const string INFO_REF_BUTTON_SKIN_ID = "{71D4BA10-55A9-4974-835D-2DE76208F5C2}";
		public const string USER_TEXT_BUTTON_SKIN_ID = "{16E564C5-A253-41FA-A9D2-5F3477DA443E}";
        public const string TOP_SYSTEM_INFO_TEXT_BUTTON_SKIN_ID = "{086EED52-9482-49ED-9B07-DA473DF7A9CF}";
		
        private const string EXIT_BUTTON_CONTAINER_NAME = "SystemToolbar_ExitButtonContainer";
        private const string HELP_FIELD = "Help";
        private const string HELP_FILE_NAME = "";
        private const int SCROLLING_STEP = 10;
        private readonly IUIControlsFactory _factory;
        private readonly SpringLayout _springLayout;
        /// <summary>
        /// Kept so OnSkinApplied can rebuild the tab buttons with the same set after a skin change.
        /// </summary>
        private ConfigurationTabs _availableTabs;
        private ISettingButtonContainer _buttonsContainer;
        private ISimpleButton _leftScrollButton;
        private ISimpleButton _rightScrollButton;
        /// <summary>
        /// Offsets the container's left edge from the scroll panel's left edge. Its value stays
        /// between getMinContainerConstSpringValue() and 0, and a negative value scrolls the tabs
        /// left.
        /// </summary>
        private readonly ConstantSpring _buttonsContainerLeftSpring;
        /// <summary>
        /// +1 while the left scroll button is held and -1 while the right one is held;
        /// setButtonsContainerSpringValue multiplies it by SCROLLING_STEP.
        /// </summary>
        private short _direction;

        /// <summary>
        /// Last seen X of the right scroll button; 0 means no position has been recorded yet.
        /// </summary>
        private int _rightScrollButtonLocationX;
        /// <summary>
        /// True while the scroll buttons are in Controls; setConstraints reads it to choose between
        /// the two panel layouts.
        /// </summary>
        private bool _isScrollingButtonVisible;
        private ISimpleButton _exitButton;
        private ISimpleButton _infoRefButton;
		private ISimpleButton _userText;
		private ISimpleButton _changePassword;
        /// <summary>
        /// Grows by 5 per frame-timer tick while the change-password button slides out, and is
        /// reset to 0 once it reaches the user button's width.
        /// </summary>
        private int _userButtonsMargin;
        private ISimpleButton _cpuText;
        private IWidget _scrollPanel;

		public event EventHandler Opened;
		public event EventHandler ChangePasswordClicked;
		// This toolbar has no back button (the system page toolbar has); the event is never raised.
		public event EventHandler BackRequested;


		public SystemToolbar(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) 
            : base(skinId, renderer, factory.LayerFactory)
        {
            // The factory and the spring must be set before createControls, which uses both.
            _factory = factory.ArgumentNotNull("factory");
            _availableTabs = ConfigurationTabs.None;
            _springLayout = new SpringLayout();
            _buttonsContainerLeftSpring = new ConstantSpring(0);
            this.createControls();
            // _springLayout already holds the constraints built by createControls, so assigning it
            // last lays the controls out at once.
            this.Layout = _springLayout;
        }


	    public string ModifiedStatusImageName 
        { 
            get; 
            set; 
        }

        public string ErrorStatusImageName 
        { 
            get; 
            set; 
        }

        public Color StatusImageColor 
        { 
            get; 
            set; 
        }

        public Size StatusImageSize 
        { 
            get; 
            set; 
        }

	    public void SetUserName(string userName)
	    {
            _userText.Text = userName;
	    }

        /// <summary>
        /// The statistics button is shown only when text has content; null arguments become empty
        /// text and an empty tooltip title.
        /// </summary>
        public void SetNodeStatistics(string nodeName = null, string text = null)
        {
            _cpuText.IsVisible = !text.IsNullOrEmpty();
            _cpuText.Text = text ?? "";
            _cpuText.ToolTipInfo.Title = nodeName ?? "";
        }

        public void SetTabAvailability(bool isAvailable)
		{
			_buttonsContainer.SetTabAvailability(isAvailable);
		}

		public void SetLoadingState(bool isLoading)
		{
			_buttonsContainer.SetLoadingState(isLoading);
		}

		public void SetJournalWaiting(bool isWaiting)
		{
			_buttonsContainer.SetJournalWaiting(isWaiting);
		}

		public void TabOpening()
		{
        }

		public void TabClosing()
		{
		}

		/// <summary>
		/// Tooltips are turned off while the tab is open. TabClosed turns them back on according to
		/// the ShowHints UI option, not to their earlier state.
		/// </summary>
		public void TabOpened()
        {
            GetRootPane().ToolTipProcessor.IsEnabled = false;
            CallHelper.Call(this, Opened);
        }

        public void TabClosed()
		{
			GetRootPane().ToolTipProcessor.IsEnabled = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ShowHints;
		}

        public ThemeParameter<Size> ButtonMinimumSize 
        {
            get
            {
                return new ThemeParameter<Size>(_buttonsContainer.ButtonMinimumSize);
            }
            set
            {
                _buttonsContainer.ButtonMinimumSize = value.GetValue();
            }
        }

	    public Padding ExitButtonMargin 
        { 
            get; 
            set; 
        }

	    public Bitmap TabErrorStatusImage 
        {
            get
            {
                return _buttonsContainer.TabErrorStatusImage;
            }

            set
            {
                _buttonsContainer.TabErrorStatusImage = value;
            }
        }

        public Bitmap TabModifiedStatusImage 
        {
            get
            {
                return _buttonsContainer.TabModifiedStatusImage;
            }

            set
            {
                _buttonsContainer.TabModifiedStatusImage = value;
            }
        }

        /// <summary>
        /// The tab set can change the container's preferred width, so the need for scroll buttons
        /// is checked again afterwards.
        /// </summary>
        public void InitAvailableTabButtons(ConfigurationTabs availableTabs)
		{
			_availableTabs = availableTabs;
			_buttonsContainer.InitAvailableTabButtons(availableTabs);
			updateControlsCollection();
		}

        public void SetStatusForTab(ConfigurationTabs tabId, EditingStatus editingStatus)
        {
            _buttonsContainer.SetStatusForTab(tabId, editingStatus);
        }

		public void SelectTab(ConfigurationTabs tabId)
		{
            _buttonsContainer.SelectTab(tabId);
		}

		public ConfigurationTabs GetSelectedTab()
		{
			return _buttonsContainer.GetSelectedTab();
		}

		public bool IsTabSelected
		{
			get { return _buttonsContainer.IsTabSelected; }
		}

	    /// <summary>
	    /// The tooltip title explains why the button is disabled when the permission check fails.
	    /// </summary>
	    public void UpdateChangePassword()
	    {
	        var isChangePasswordEnabled = SecurityPermissionChecker.CheckAccessToPasswordChange();

           _changePassword.IsEnabled = isChangePasswordEnabled;
           _changePassword.ToolTipInfo.Title = isChangePasswordEnabled
               ? StringResources.PasswordEditorControl_UserPasswordGroupBoxText
               : StringResources.SystemToolbar_ChangePassword_DisabledByAdmin_ToolTipTitle;
	    }

	    /// <summary>
	    /// While a scroll button is held, each scene preparation moves the spring one step before
	    /// the base class prepares the frame.
	    /// </summary>
	    protected override void ProcessPrepareScene()
		{
			if (IsAnimationActive)
			{
				setButtonsContainerSpringValue();
			}
			base.ProcessPrepareScene();
		}

		protected override void OnSkinApplied()
		{
			// Rebuilt before the base class handles the skin so the buttons pick up the new skin.
			// The status bitmaps below use StatusImageSize, ModifiedStatusImageName and
			// StatusImageColor, so those must be set before a skin is applied.
			InitAvailableTabButtons(_availableTabs);
			base.OnSkinApplied();
            var resourceManager = ServiceLocator.GetInstance<IResourceManager>();
            TabModifiedStatusImage = resourceManager.GetSvgResource(StatusImageSize, ModifiedStatusImageName, StatusImageColor).Bitmap;
            TabErrorStatusImage = resourceManager.GetSvgResource(StatusImageSize, ErrorStatusImageName, StatusImageColor).Bitmap;
		}

		protected override void OnClientSizeChanged()
		{
			base.OnClientSizeChanged();
			// A resize can create or remove the overflow, so the scroll buttons are re-evaluated.
			updateControlsCollection();
		}

		public override void Dispose()
		{
            // The scroll buttons are in Controls only while the tabs overflow, so they are
            // disposed here directly.
            _leftScrollButton.Dispose();
            _rightScrollButton.Dispose();
            base.Dispose();
		}

		private void createControls()
		{
			_scrollPanel = _factory.CreateWidget(string.Empty);
			// Clipping hides the part of the container that the negative spring pushes outside the
			// panel.
			_scrollPanel.ClippingState = true;
			_scrollPanel.Layout = new SpringLayout();

            Controls.Add(_scrollPanel);

			_buttonsContainer = _factory.CreateSettingButtonContainer();
			_scrollPanel.Controls.Add(_buttonsContainer);

			SpringLayout layout = (SpringLayout)_scrollPanel.Layout;
			// The left edge follows the movable spring, while the other edges are pinned to the
			// panel.
			layout.SetConstraint(Edge.LEFT,   _buttonsContainer, _buttonsContainerLeftSpring, Edge.LEFT, _scrollPanel);
			layout.SetConstraint(Edge.RIGHT,  _buttonsContainer, 0, Edge.RIGHT, _scrollPanel);
			layout.SetConstraint(Edge.BOTTOM, _buttonsContainer, 0, Edge.BOTTOM, _scrollPanel);
			layout.SetConstraint(Edge.TOP,    _buttonsContainer, 0, Edge.TOP, _scrollPanel);

            // Hidden and disabled until SetNodeStatistics gives it text; AutoSize with a 160-pixel
            // minimum width keeps the label from shrinking below that.
            _cpuText = _factory.CreateCompositeBackgroundButton(TOP_SYSTEM_INFO_TEXT_BUTTON_SKIN_ID);
            _cpuText.Text = string.Format("{0}/{1}: {2}%/{3}%",
                StringResources.HostStatusPanel_CPU,
                StringResources.HostStatusPanel_Net,
                99,
                999);
            _cpuText.IsVisible = false;
            _cpuText.IsEnabled = false;
            _cpuText.AutoSize = true;
            _cpuText.MinimumSize = new Size(160, 0);
            Controls.Add(_cpuText);

			_userText = _factory.CreateCompositeBackgroundButton(USER_TEXT_BUTTON_SKIN_ID);
			_userText.IsEnabled = true;
			_userText.IsVisible = true;
			_userText.AutoSize = true;
			_userText.Click += userText_Click;			
			Controls.Add(_userText);

			_changePassword = _factory.CreateCompositeBackgroundButton(USER_TEXT_BUTTON_SKIN_ID);
            _changePassword.Text = StringResources.PasswordEditorControl_UserPasswordGroupBoxText;
			_changePassword.IsEnabled = true;
			_changePassword.IsVisible = false;
			_changePassword.AutoSize = true;
			_changePassword.Click += changePassword_Click;
			// Its visibility decides which button the statistics text is placed next to, so the
			// constraints are rebuilt.
			_changePassword.VisibleChanged += (s, e) => { setConstraints(); };
			Controls.Add(_changePassword);

			_exitButton = _factory.CreateCompositeBackgroundButton(EXIT_BUTTON_SKIN_ID);
			
			_exitButton.Name = EXIT_BUTTON_CONTAINER_NAME;
			_exitButton.Text = StringResources.SystemToolbar_Exit_Caption;
			_exitButton.ToolTipInfo.Title = StringResources.SystemToolbar_Exit_ToolTipTitle;
			_exitButton.Click += exitButton_Click;
            Controls.Add(_exitButton);

			_infoRefButton = _factory.CreateCompositeBackgroundButton(INFO_REF_BUTTON_SKIN_ID);
			_infoRefButton.Click += infoRefButton_Click;
            _infoRefButton.IsVisible = false;
			Controls.Add(_infoRefButton);
			
			// The scroll buttons are created here but added to Controls only by
			// updateControlsCollection, when the tabs overflow.
			_leftScrollButton = _factory.CreateSimpleButton(LEFT_SCROLL_SIMPLE_BUTTON_SKIN_ID);
            _leftScrollButton.MouseDown += leftScrollButton_MouseDown;
			_leftScrollButton.MouseUp += scrollButton_MouseUp;

			_rightScrollButton = _factory.CreateSimpleButton(RIGHT_SCROLL_SIMPLE_BUTTON_SKIN_ID);
            _rightScrollButton.MouseDown += rightScrollButton_MouseDown;
            _rightScrollButton.MouseUp += scrollButton_MouseUp;
			_rightScrollButton.LocationChanged += rightScrollButton_LocationChanged;

			// Called last because the constraints refer to every control created above.
			setConstraints();
		}

		/// <summary>
		/// The scroll buttons are always removed first and added back only on overflow, so they are
		/// never added twice. Example: width 500 and preferred 700 shows them; preferred 400 leaves
		/// them out.
		/// </summary>
		private void updateControlsCollection()
		{
            Controls.Remove(_leftScrollButton);
            Controls.Remove(_rightScrollButton);

			if (ClientSize.Width < _buttonsContainer.PreferredSize.Width)
			{
                if (!_isScrollingButtonVisible)             
                {
                    // The spring is reset to 0 only when the scroll buttons first appear, so the
                    // tabs start at their leftmost position. While they stay visible, the current
                    // offset is kept.
                    _buttonsContainerLeftSpring.SetPreferredValue(0);
                }
                _isScrollingButtonVisible = true;

				Controls.Add(_leftScrollButton);
				Controls.Add(_rightScrollButton);

                setScrollButtonsEnableProperty();
			}
			else
			{
                _isScrollingButtonVisible = false;
			}

			setConstraints();		
		}

		/// <summary>
		/// Example: value 0 with _direction -1 gives -10 on the first frame. With a minimum of -240
		/// it reaches -240 after 24 frames, where it is clamped and the animation stops. Scrolling
		/// back with +1 stops at 0.
		/// </summary>
		private void setButtonsContainerSpringValue()
        {
            int value = _buttonsContainerLeftSpring.GetPreferredValue();
		    value += _direction * SCROLLING_STEP;
		    var minValue = getMinContainerConstSpringValue();

		    if (_direction < 0 && value <= minValue)
		    {
		        value = minValue;
		        IsAnimationActive = false;
		    }

		    if (_direction > 0 && value >= 0)
		    {
		        value = 0;
		        IsAnimationActive = false;
		    }

            _buttonsContainerLeftSpring.SetPreferredValue(value);
			_scrollPanel.InvalidateLayout();
		}

		private int getMinContainerConstSpringValue()
		{
			// The gap between the left button's right edge and the right button's X is the visible
			// panel width. Subtracting the container width gives the offset that lines up both
			// right edges. Example: 480 - 20 - 700 = -240.
			return _rightScrollButton.Location.X - _leftScrollButton.Bounds.Right - _buttonsContainer.PreferredSize.Width;
		}

		private  void setScrollButtonsEnableProperty()
		{
			int currentConstSpringValue = _buttonsContainerLeftSpring.GetPreferredValue();
			int minConstSpringValue = getMinContainerConstSpringValue();
			// A button is disabled only when the offset sits exactly at its end of the range.
			_rightScrollButton.IsEnabled = !(currentConstSpringValue == minConstSpringValue);
			_leftScrollButton.IsEnabled = !(currentConstSpringValue == 0);
		}

		private void setConstraints()
		{
			// All constraints are dropped and rebuilt, so each call must set every edge again.
			_springLayout.DiscardConstraints();

			_springLayout.SetConstraint(Edge.RIGHT, _exitButton, -ExitButtonMargin.Right, Edge.RIGHT, this);
			_springLayout.SetConstraint(Edge.TOP, _exitButton, ExitButtonMargin.Top, Edge.TOP, this);

			// The 10-pixel gap between the right-hand buttons applies only while the info button
			// is visible. When it is hidden, the gap is 0 and the user button sits against the
			// exit button.
			int xMargin = _infoRefButton.IsVisible ? -10 : 0;
			_springLayout.SetConstraint(Edge.RIGHT, _infoRefButton, xMargin, Edge.LEFT, _exitButton);
			_springLayout.SetConstraint(Edge.CENTER_Y, _infoRefButton, 0, Edge.CENTER_Y, _exitButton);
			
			_springLayout.SetConstraint(Edge.RIGHT, _userText, xMargin, Edge.LEFT, _infoRefButton);			
			_springLayout.SetConstraint(Edge.CENTER_Y, _userText, 0, Edge.CENTER_Y, _infoRefButton);
			
			var last = _userText;

			if (_changePassword.IsVisible)
			{
			    // While sliding, the change-password button's right edge sits at the user button's
			    // right edge minus the margin. As the margin grows from 0 to the user button's
			    // width, the change-password button moves out to the left. Once fully out, it is
			    // anchored to the user button's left edge.
			    if (_userButtonsMargin >= _userText.Width)
			    {
			        _springLayout.SetConstraint(Edge.RIGHT, _changePassword, xMargin, Edge.LEFT, _userText);
			        _springLayout.SetConstraint(Edge.CENTER_Y, _changePassword, 0, Edge.CENTER_Y, _infoRefButton);
			    }
			    else
			    {
			        _springLayout.SetConstraint(Edge.RIGHT, _changePassword, xMargin - _userButtonsMargin, Edge.RIGHT, _userText);
                    _springLayout.SetConstraint(Edge.CENTER_Y, _changePassword, 0, Edge.CENTER_Y, _infoRefButton);                    
			    }

				last = _changePassword;
			}

            // The statistics text goes 10 pixels left of whichever button is leftmost: the
            // change-password button when it is visible, otherwise the user button.
            _springLayout.SetConstraint(Edge.RIGHT, _cpuText, -10, Edge.LEFT, last);
            _springLayout.SetConstraint(Edge.CENTER_Y, _cpuText, 0, Edge.CENTER_Y, last);
			
			if (_isScrollingButtonVisible)
			{
				_springLayout.SetConstraint(Edge.LEFT, _leftScrollButton, 0, Edge.LEFT, this);
				_springLayout.SetConstraint(Edge.TOP, _leftScrollButton, 1, Edge.TOP, this);

				// The right scroll button is kept ExitButtonMargin.Left pixels from the exit
				// button, and the panel fills the space between the two scroll buttons.
				_springLayout.SetConstraint(Edge.RIGHT, _rightScrollButton, -ExitButtonMargin.Left, Edge.LEFT, _exitButton);
				_springLayout.SetConstraint(Edge.TOP, _rightScrollButton, 1, Edge.TOP, this);

				_springLayout.SetConstraint(Edge.LEFT, _scrollPanel, 0, Edge.RIGHT, _leftScrollButton);
				_springLayout.SetConstraint(Edge.RIGHT, _scrollPanel, 0, Edge.LEFT, _rightScrollButton);
			}
			else
			{
				// With no overflow, the panel spans from the toolbar's left edge to the exit
				// button.
				_springLayout.SetConstraint(Edge.RIGHT, _scrollPanel, -ExitButtonMargin.Left, Edge.LEFT, _exitButton);
				_springLayout.SetConstraint(Edge.LEFT, _scrollPanel, 0, Edge.LEFT, this);
			}

			_springLayout.SetConstraint(Edge.BOTTOM, _scrollPanel, 0, Edge.BOTTOM, this);
			_springLayout.SetConstraint(Edge.TOP, _scrollPanel, 0, Edge.TOP, this);
		}		  

		private void changePassword_Click(object sender, EventArgs e)
		{			
			// The button hides itself and restores the user button before ChangePasswordClicked is
			// raised.
			showUserText();	       
			this.ChangePasswordClicked.Call(this);
		}

	    private void userText_Click(object sender, EventArgs e)
	    {
	        // The user button is disabled for the whole slide so clicking it again cannot add a
	        // second timer handler.
	        _changePassword.IsVisible = true;
	        ServiceLocator.GetInstance<IFrameTimer>().Elapsed += frameTimer_Elapsed;
	        _userText.IsEnabled = false;
	    }

		private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
		{
			// A click on the visible change-password button is left to its own Click handler. Any
			// other mouse down collapses it.
			if (e.ControlWithMouse == _changePassword && _changePassword.IsVisible)
			{
				return;
			}
			showUserText();			
		}

		private void frameTimer_Elapsed(object sender, EventArgs e)
		{			
			// Example: with a user button 60 pixels wide, the slide finishes after 12 ticks.
			_userButtonsMargin += 5;		
			setConstraints();
			
			if(_userButtonsMargin >= _userText.Width)
			{
			    ServiceLocator.GetInstance<IFrameTimer>().Elapsed -= frameTimer_Elapsed;
                
			    // The global mouse-down handler is attached only after the slide ends, so clicks
			    // during the animation do not collapse it.
			    ServiceLocator.GetInstance<IGlobalEvents>().GlobalMouseDown += globalEvents_GlobalMouseDown;
                       
			    _userButtonsMargin = 0;
			}

		    InvalidateLayout();
		}		

		private void exitButton_Click(object sender, EventArgs e)
		{
			CallHelper.Call(this, Exit);
		}

	    private void infoRefButton_Click(object sender, EventArgs e)
	    {
            // The help folder is found under the product install path. Failure to open the file is
            // logged and not rethrown, and the button is hidden by default.
            var path = Path.Combine(RegistryHelper.GetInstallPathOfProduct(), HELP_FIELD);

            try
            {
                PortabilityUtils.FileManager.OpenFile(Path.Combine(path, HELP_FILE_NAME + ".pdf"));
	    	}
	    	catch (Exception exception)
	    	{
                Log.Error(string.Format("Can't open {0}.pdf in path: {1} : {2}", 
                    HELP_FILE_NAME, path, exception));
            }
	    }

		private void leftScrollButton_MouseDown(object sender, MouseEventArgs e)
		{
			IsAnimationActive = true;
		    // +1 moves the offset back toward 0, bringing the leftmost tabs into view.
		    _direction = 1;
		}

		private void scrollButton_MouseUp(object sender, MouseEventArgs e)
		{
            // The enabled states are refreshed at the offset where scrolling stopped, before the
            // animation is switched off.
            setScrollButtonsEnableProperty();
			IsAnimationActive = false;
		}

		private void rightScrollButton_MouseDown(object sender, MouseEventArgs e)
		{
			IsAnimationActive = true;
		    _direction = -1;
		}

		private void rightScrollButton_LocationChanged(object sender, EventArgs e)
		{
			// The first reported position is taken as the baseline, so no widening is detected on
			// that call.
			if (_rightScrollButtonLocationX == 0) // if first launch
			{
                _rightScrollButtonLocationX = _rightScrollButton.Location.X;
			}

			// This block runs only when the right button moved right, which happens when the
			// toolbar got wider.
			if (_rightScrollButtonLocationX < _rightScrollButton.Location.X)
			{
                // If the container's right edge, its preferred width plus the offset, now ends
                // before the right button, the offset is snapped to its new minimum. The same snap
                // happens when the button was already disabled at the end, so the tabs stay
                // aligned to the panel's right edge.
                if (_buttonsContainer.PreferredSize.Width + _buttonsContainerLeftSpring.GetPreferredValue() <
                   _rightScrollButton.Location.X)
				{
				    _rightScrollButton.IsEnabled = false;
				}

				if (!_rightScrollButton.IsEnabled)
				{
					_buttonsContainerLeftSpring.SetPreferredValue(getMinContainerConstSpringValue());
					_scrollPanel.InvalidateLayout();
				}          
			} 

			setScrollButtonsEnableProperty();

            // Recorded after the checks so the next call compares against this position.
            _rightScrollButtonLocationX = _rightScrollButton.Location.X;
		}

		private void showUserText()
		{
			_changePassword.IsVisible = false;
			var globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
			// The service may be missing, so the unsubscribe is skipped when no global events
			// instance is returned.
			if (globalEvents != null)
			{
				globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
			}
            _userText.IsEnabled = true;
		}        
	}
}
