/*
 * Hosts a wizard in a fixed-size dialog. The assigned page's content fills the right-hand panel,
 * and the page's availability flags drive the Back, Next, Finish and Cancel buttons. Button clicks
 * become NextPageRequested, PreviousPageRequested, FinalPageClosing and ProcessAborted events for
 * subscribers. After any button click the click handlers are detached, and only assigning a new
 * Page reattaches them, so every navigation request must be answered with a page swap. Any close
 * of the form raises ProcessAborted with true, while Cancel raises it with false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DRAREREX.LanriNix.Support;
using DRAREREX.LanriNix.SupportTool.Resources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.SupportTool
{
    public class SupportWizardView : Form, IWizardView, IThemeable
    {
        #region Constants
        public const string WIN_FORM_APPEARANCE_SKIN_ID = "{1E5E5AA2-3398-43C4-93D9-844E57F7B62F}";
        #endregion

        #region Fields

        private DRAREREX.Framework.UI.Utility.Wizard.Contracts.IPage _currentPage;
        private bool _isFinalClosing;

        private readonly IThemeManager _themeManager;

        private IContainer components;
        private CustomButton _cancelButton;
        private CustomButton _nextButton;
        private CustomButton _backButton;
        private Label _bottomLine;
        private Panel _pageContainer;
        private CustomButton _finishButton;
        private Panel _header;
        #endregion

        #region constructor/destructor

        /// <summary>
        /// The skin is registered before the controls exist, and applyStyle runs after
        /// InitializeComponent because it needs the buttons. With a null theme manager Style stays
        /// null, so applyStyle changes nothing.
        /// </summary>
        public SupportWizardView(IThemeManager themeManager, string skinId)
        {
            SkinId = skinId;
            _themeManager = themeManager;
            registerSkin();
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            applyStyle();
            Text = LocalizationManager.GetOsSpecificString("Utility_Header", StringResources.ResourceManager,
                StringResources.Culture);
        }

        #endregion

        #region Events
        public event EventHandler NextPageRequested;
        public event EventHandler PreviousPageRequested;
        public event EventHandler FinalPageClosing;
        public event DataEventHandler<bool> ProcessAborted;

        #endregion

        #region Properties

        public IPage Page
        {
            get { return _currentPage; }
            set
            {
                setNewPage(value);
            }
        }


        public string SkinId { get; }

        public SupportWizardViewStyle Style { get; set; }

        #endregion
        #region IWizardView Members

        void IWizardView.Close()
        {
            Close();
        }

        #endregion

        #region Methods

        private void applyStyle()
        {
            if (Style == null)
            {
                return;
            }
            _backButton.FlatStyle =
            _cancelButton.FlatStyle =
            _nextButton.FlatStyle = Style.ButtonsFlatStyle;
        }

        /// <summary>
        /// Swaps the displayed page: it detaches from the old page, shows the new page's content,
        /// resets the button texts and states from the new page, then reattaches the click
        /// handlers.
        /// </summary>
        private void setNewPage(IPage newPage)
        {
            // Pending window messages are processed before the old page is torn down.
            Application.DoEvents();
            if (_currentPage != null)
            {
                _currentPage.NextPageRequested -= currentPage_NextPageRequested;
                _currentPage.PropertyChanged -= currentPage_PropertyChanged;
                // Detaching here pairs with the subscribe at the end, so each click handler is
                // attached at most once.
                unsubscribeButtonsEvent();
            }
            _currentPage = Guard.ArgumentNotNull(newPage, "NewPage");
            _pageContainer.Controls.Clear();
            _pageContainer.Controls.Add(newPage.Content);
            newPage.Content.Dock = DockStyle.Fill;
            _backButton.Text = StringResources.Global_BackButton;
            _nextButton.Text = StringResources.Global_NextButton;
            _finishButton.Text = StringResources.Global_FinishButton;
            _cancelButton.Text = StringResources.Global_CancelButton;
            // disableButtons turned Finish off during the previous navigation;
            // setButtonsAvailability only sets its visibility, so it is re-enabled here.
            _finishButton.Enabled = true;
            _currentPage.NextPageRequested += currentPage_NextPageRequested;
            _currentPage.PropertyChanged += currentPage_PropertyChanged;
            // A page's close request goes through Close, and therefore through OnClosing and
            // ProcessAborted with true.
            _currentPage.CloseRequested += (s, e) => Close();
            setButtonsAvailability();
            subscribeButtonsEvent();
        }

        private void registerSkin()
        {
            if (_themeManager != null)
            {
                Style = new SupportWizardViewStyle();
                _themeManager.Apply(this);
            }
        }

        private void currentPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs the update on the thread that owns the form's handle and blocks the
            // caller until it finishes.
            Invoke(new MethodInvoker(() => { setButtonsAvailability(); }));
        }

        private void setButtonsAvailability()
        {
            _nextButton.Enabled = _currentPage.IsNextPageAvailable;
            _backButton.Enabled = _currentPage.IsPreviousPageAvailable;
            _finishButton.Visible = _currentPage.IsFinishPage;
            _cancelButton.Enabled = _currentPage.IsCancelAvailable;
        }

        private void currentPage_NextPageRequested(object sender, EventArgs e)
        {
            // A page can ask to advance by itself. Focus moves to Next first, then the same path
            // as a Next click runs.
            _nextButton.Select();
            processNextPageRequest();
        }

        private void subscribeButtonsEvent()
        {
            _finishButton.Click += finishButton_Click;
            _backButton.Click += previousButton_Click;
            _nextButton.Click += nextButton_Click;
            _cancelButton.Click += cancelButton_Click;
        }

        private void unsubscribeButtonsEvent()
        {
            _finishButton.Click -= finishButton_Click;
            _backButton.Click -= previousButton_Click;
            _nextButton.Click -= nextButton_Click;
            _cancelButton.Click -= cancelButton_Click;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            unsubscribeButtonsEvent();
            // This also runs after Finish, because finishButton_Click calls Close, so Finish
            // raises FinalPageClosing and then ProcessAborted with true.
            onWorkAborted(true);
            base.OnClosing(e);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            // The form is not closed here, and the buttons keep their enabled state but no longer
            // respond until a new page is set.
            onWorkAborted(false);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            processNextPageRequest();
        }

        private void processNextPageRequest()
        {
            unsubscribeButtonsEvent();
            // Disabling together with unsubscribing stops repeated clicks from raising the event
            // again before the next page arrives.
            disableButtons();
            if (_currentPage != null)
            {
                onNextPageRequested();
            }
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
            {
                onPreviousPageRequested();
            }
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
            {
                _isFinalClosing = true;
                onFinalPageClosing();
                Close();
            }
        }

        private void disableButtons()
        {
            // Only enabled states change; Finish keeps its visibility.
            _backButton.Enabled =
            _cancelButton.Enabled =
            _nextButton.Enabled =
            _finishButton.Enabled = false;
        }

        private void onNextPageRequested()
        {
            CallHelper.Call(NextPageRequested, this);
        }

        private void onPreviousPageRequested()
        {
            CallHelper.Call(PreviousPageRequested, this);
        }

        private void onFinalPageClosing()
        {
            CallHelper.Call(FinalPageClosing, this);
        }

        private void onWorkAborted(bool clossing)
        {
            // The flag is true when the form is closing and false for Cancel.
            CallHelper.Call(ProcessAborted, this, clossing);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Finish and Next share the location (475, 411). Finish is added to Controls before Next,
        /// so it sits above Next in z-order and covers it while visible. The placeholder button
        /// texts are replaced in setNewPage. AutoScaleMode None keeps these pixel positions
        /// unscaled.
        /// </summary>
        private void InitializeComponent()
        {
            this._cancelButton = new CustomButton();
            this._nextButton = new CustomButton();
            this._backButton = new CustomButton();
            this._bottomLine = new System.Windows.Forms.Label();
            this._pageContainer = new System.Windows.Forms.Panel();
            this._finishButton = new CustomButton();
            this._header = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // _cancelButton
            //
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(588, 411);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(92, 23);
            this._cancelButton.TabIndex = 0;
            this._cancelButton.Text = "<Cancel>";
            //
            // _nextButton
            //
            this._nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._nextButton.Location = new System.Drawing.Point(475, 411);
            this._nextButton.Name = "_nextButton";
            this._nextButton.Size = new System.Drawing.Size(92, 23);
            this._nextButton.TabIndex = 0;
            this._nextButton.Text = "Next";
            //
            // _backButton
            //
            this._backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._backButton.Location = new System.Drawing.Point(377, 411);
            this._backButton.Name = "_backButton";
            this._backButton.Size = new System.Drawing.Size(92, 23);
            this._backButton.TabIndex = 0;
            this._backButton.Text = "<Back>";
            //
            // _bottomLine
            //
            this._bottomLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._bottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._bottomLine.Location = new System.Drawing.Point(0, 398);
            this._bottomLine.Name = "_bottomLine";
            this._bottomLine.Size = new System.Drawing.Size(698, 2);
            this._bottomLine.TabIndex = 1;
            //
            // _pageContainer
            //
            this._pageContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pageContainer.BackColor = System.Drawing.Color.White;
            this._pageContainer.Location = new System.Drawing.Point(195, 0);
            this._pageContainer.Name = "_pageContainer";
            this._pageContainer.Size = new System.Drawing.Size(499, 399);
            this._pageContainer.TabIndex = 3;
            //
            // _finishButton
            //
            this._finishButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._finishButton.Location = new System.Drawing.Point(475, 411);
            this._finishButton.Name = "_finishButton";
            this._finishButton.Size = new System.Drawing.Size(92, 23);
            this._finishButton.TabIndex = 0;
            this._finishButton.Text = "<Finish>";
            //
            // _header
            //
            this._header.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this._header.BackgroundImage = OemResources.ToolSplashTall;
            this._header.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this._header.Location = new System.Drawing.Point(0, 0);
            this._header.Margin = new System.Windows.Forms.Padding(0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(196, 399);
            this._header.TabIndex = 0;
            //
            // SupportWizardView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(692, 446);
            this.Controls.Add(this._bottomLine);
            this.Controls.Add(this._backButton);
            this.Controls.Add(this._finishButton);
            this.Controls.Add(this._nextButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._pageContainer);
            this.Controls.Add(this._header);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = OemResources.Support;
            this.MaximizeBox = false;
            this.Name = "SupportWizardView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
