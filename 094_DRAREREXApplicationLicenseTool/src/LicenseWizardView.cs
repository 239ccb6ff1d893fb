using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Application.LicenseTool.Properties;
using DRAREREX.Framework.Utility;
using IPage = DRAREREX.Framework.UI.Utility.Wizard.Contracts.IPage;
using IWizardView = DRAREREX.Framework.UI.Utility.Wizard.Contracts.IWizardView;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls.LicenseTool
{
    /// <summary>
    /// Represent license wizzard window.
    /// </summary>
    public partial class LicenseWizardView : Form, IWizardView, IThemeable
    {
        #region constants

        /// <summary>
        /// WinFormAppearance skin identifier constant.
        /// </summary>
        public const string WIN_FORM_APPEARANCE_SKIN_ID =
                                        "{748B38EA-C896-4101-98BF-2137D99CE36C}";

        /// <summary>
        /// Back button skin id constant.
        /// </summary>
        public const string BACK_BUTTON_SKIN_ID =
                                        "{8597A6E0-3A24-4D43-9F74-C95D6975A445}";

        /// <summary>
        /// TEXT property label name constant.
        /// </summary>
        private const string TEXT_PROPERTY_LABEL_NAME = "Text";

        #region style constant

        /// <summary>
        /// Description height constant.
        /// </summary>
        private const int DESCRIPTION_HEIGHT = 125;

        #endregion

        #endregion

        #region events

        /// <summary>
        /// NextPageRequested event
        /// </summary>
        public event EventHandler NextPageRequested;

        /// <summary>
        /// PreviousPageRequested event
        /// </summary>
        public event EventHandler PreviousPageRequested;

        /// <summary>
        /// FinalPageClosing event.
        /// </summary>
        public event EventHandler FinalPageClosing;

        event DataEventHandler<bool> IWizardView.ProcessAborted { add { } remove { } }
        
        #endregion

        /// <summary>
        /// Hides the navigation buttons while a long operation runs on the page, and shows them again.
        /// </summary>
        public void ShowButtons(bool show)
        {
            _nextButton.Visible = show;
            _backButton.Visible = show && _currentPage.IsPreviousPageAvailable;
        }

        /// <summary>
        /// Current page field.
        /// </summary>
        private IPage _currentPage;

        /// <summary>
        /// Theme manager object.
        /// </summary>
        private readonly IThemeManager _themeManager;

        #region constructors

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public LicenseWizardView()
            : this(null, string.Empty, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="themeManager">Theme manager.</param>
        /// <param name="skinId">Skin Id.</param>
        /// <param name="appearanceSetter">Control setter implementation
        /// object.</param>
        public LicenseWizardView(IThemeManager themeManager, string skinId,
                        IWinFormControlAppearanceSetter appearanceSetter)
        {
            SkinId = skinId;
            _themeManager = themeManager;

            InitializeComponent();
            
            setControlsAppearance(appearanceSetter);
            applySkin();

            Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.
                                                         LicenseTool_Header;
        }

        #endregion

        #region properties
    
        /// <summary>
        /// Skin identifier.
        /// </summary>
        public string SkinId { get; private set; }

        /// <summary>
        /// View style.
        /// </summary>
        public LicenseWizardViewStyle Style { get; set; }
        
        /// <summary>
        /// Current page property.
        /// </summary>
        public IPage Page
        {
            set
            {
                setNewPage(value);
            }
            get
            {
                return _currentPage;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Set current page on license wizzard.
        /// </summary>
        /// <param name="newPage">New page object.</param>
        private void setNewPage(IPage newPage)
        {
            // Pumps pending window messages before the old page is removed, so input and painting
            // already queued are handled first.
            System.Windows.Forms.Application.DoEvents();
            // The old page is detached before a new one is attached, so a page used earlier cannot
            // still drive the wizard through its events.
            if (_currentPage != null)
            {
                _currentPage.NextPageRequested -= currentPage_NextPageRequested;
                _currentPage.PropertyChanged -= currentPage_PropertyChanged;
                // Button handlers come off here and go back on after the new page is wired, so
                // each click handler stays attached at most once.
                unsubscribeButtonsEvent();
            }

            // A null page throws here, after the old page was already detached; the wizard is then
            // left with no live handlers.
            _currentPage = newPage.ArgumentNotNull("NewPage");
            newPage.Content.Dock = DockStyle.Fill;
            _pageContainer.Controls.Clear();

            // Preview designer issue: some properties values are changing.
            newPage.Content.Dock = DockStyle.Fill;
            _pageContainer.Controls.Add(newPage.Content);
            _backButton.Text = DRAREREX.Framework.UI.LocalizableResources.
                                          StringResources.LicenseTool_BackButton;
            _nextButton.Text = DRAREREX.Framework.UI.LocalizableResources.
                                          StringResources.LicenseTool_NextButton;
            _finishButton.Text = DRAREREX.Framework.UI.LocalizableResources.
                                          StringResources.LicenseTool_FinishButton;
            _cancelButton.Text = DRAREREX.Framework.UI.LocalizableResources.
                                          StringResources.LicenseTool_CancelButton;
            // Finish is enabled on every page; setButtonsAvailability never touches it, and
            // disableButtons is the only place that turns it off.
            _finishButton.Enabled = true;
            _currentPage.NextPageRequested += currentPage_NextPageRequested;
            _currentPage.PropertyChanged += currentPage_PropertyChanged;
            // Buttons follow the new page's flags at once, because its property changes were
            // raised before the wizard was subscribed.
            setButtonsAvailability();
            subscribeButtonsEvent();
            refreshBinding(newPage);

            // Registers this window as the wizard view each time a page is set, so code that
            // resolves IWizardView gets this instance.
            DependencyInjector.ServiceLocator.RegisterInstance<IWizardView>(this);
        }

        /// <summary>
        /// Event notification about changing page property.
        /// </summary>
        /// <param name="sender">Sender object instance.</param>
        /// <param name="e">Property changed data.</param>
        private void currentPage_PropertyChanged(object sender,
                                        PropertyChangedEventArgs e)
        {
            // Only the flags that drive buttons matter here; header, description and license type
            // changes reach the labels through data binding.
            if ((e.PropertyName == BasePage.IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME)
                || (e.PropertyName ==
                    BasePage.IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME)
                || (e.PropertyName == BasePage.IS_FINISH_PAGE_PROPERTY_NAME)
                || (e.PropertyName == BasePage.IS_CANCEL_AVAILABLE_PROPERTY_NAME))
            {
                setButtonsAvailability();
            }
        }

        /// <summary>
        /// Set buttons availability.
        /// </summary>
        private void setButtonsAvailability()
        {
            _nextButton.Enabled = _currentPage.IsNextPageAvailable;
            // Back is hidden instead of disabled when the page does not allow it.
            _backButton.Visible = _currentPage.IsPreviousPageAvailable;
            _cancelButton.Enabled = _currentPage.IsCancelAvailable;
        }

        /// <summary>
        /// Execute NextPageRequested handler.
        /// </summary>
        /// <param name="sender">Sender objetc instance.</param>
        /// <param name="e">Event data.</param>
        private void currentPage_NextPageRequested(object sender,
                                                         EventArgs e)
        {
            // Moving focus to Next first lets a focused editor on the page lose focus and commit
            // its value before the page is left.
            _nextButton.Select();
            processNextPageRequest();
        }

        /// <summary>
        /// Subscribe buttons events handlers.
        /// </summary>
        private void subscribeButtonsEvent()
        {
            _finishButton.Click += finishButton_Click;
            _backButton.Click += previousButton_Click;
            _nextButton.Click += nextButton_Click;
            _cancelButton.Click += cancelButton_Click;
        }

        /// <summary>
        /// Unsubscribe buttons events handlers.
        /// </summary>
        private void unsubscribeButtonsEvent()
        {
            _finishButton.Click -= finishButton_Click;
            _backButton.Click -= previousButton_Click;
            _nextButton.Click -= nextButton_Click;
            _cancelButton.Click -= cancelButton_Click;
        }

        /// <summary>
        /// Refresh binding of the controls.
        /// </summary>
        /// <param name="page">Page instance object.</param>
        private void refreshBinding(IPage page)
        {
            // Old bindings are cleared first, otherwise each label would still follow the previous
            // page and a second binding on Text would throw.
            _headerLabel.DataBindings.Clear();
            _headerLabel.DataBindings.Add(TEXT_PROPERTY_LABEL_NAME,
                                          page,
                                          BasePage.HEADER_PROPERTY_NAME,
                                          false,
                                          DataSourceUpdateMode.OnPropertyChanged);

            _subHeaderLabel.DataBindings.Clear();
            _subHeaderLabel.DataBindings.Add(TEXT_PROPERTY_LABEL_NAME,
                                            page,
                                            BasePage.DESCRIPTION_PROPERTY_NAME,
                                            false,
                                            DataSourceUpdateMode.OnPropertyChanged);

            _currentLicenseTypeLabel.DataBindings.Clear();
            _currentLicenseTypeLabel.DataBindings.Add(TEXT_PROPERTY_LABEL_NAME,
                                            page,
                                            BasePage.LICENSETYPE_PROPERTY_NAME,
                                            false,
                                            DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Set controls appearance.
        /// </summary>
        /// <param name="appearanceSetter">Object of the custom window appearance.</param>
        private void setControlsAppearance(IWinFormControlAppearanceSetter appearanceSetter)
        {
            //If appearance setter was null, there is nothing to do.
            if (appearanceSetter != null)
            {
                appearanceSetter.SetAppearance(this);
            }
        }

        /// <summary>
        /// Set application skin.
        /// </summary>
        private void applySkin()
        {
            // Without a theme manager the Style stays unset, so setViewStyle leaves the designer
            // look unchanged.
            if (_themeManager != null)
            {
                Style = new LicenseWizardViewStyle();
                // The theme manager is applied after Style is created, so the manager has an
                // object to fill before its values are copied to the controls.
                _themeManager.Apply(this);

                setViewStyle();
            }
        }

        /// <summary>
        /// Set view style.
        /// </summary>
        private void setViewStyle()
        {
            if (Style == null)
            {
                return;
            }

            BackgroundImage = Resources.LicenseWizard_Background;
            Icon = Resources.AppIcon_SmartIP;
            _headerLabel.Font = Style.HeadeFont;
            _subHeaderLabel.Font = Style.SubHeaderFont;

            _currentLicenseTypeLabel.ForeColor = Style.LicenseTypeForeColor;
        }

        /// <summary>
        /// Cancel button event handler.
        /// </summary>
        /// <param name="sender">Sender object instance.</param>
        /// <param name="e">Event data.</param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Handlers are detached before closing so a second click during close cannot run
            // cancel again.
            unsubscribeButtonsEvent();
            Close();
        }

        /// <summary>
        /// Next button event handler.
        /// </summary>
        /// <param name="sender">Sender obejct instance.</param>
        /// <param name="e">Event data.</param>
        private void nextButton_Click(object sender, EventArgs e)
        {
            processNextPageRequest();
        }

        /// <summary>
        /// On form closed event handler.
        /// </summary>
        /// <param name="sender">Sender object instance.</param>
        /// <param name="e">Event arguments.</param>
        private void licenseWizardView_FormClosed(object sender,
                                              FormClosedEventArgs e)
        {
            //If license wizard view isn't as shell, there is nothing to do.
            if (!ShellManager.UseAsShell)
            {
                return;
            }

            // Runs on every close, whether by finish, cancel or the window box, but only when the
            // wizard is the shell.
            new ProcessLauncher("ObvetixNext.exe", true, true).Start();
        }

        /// <summary>
        /// Process next page request.
        /// </summary>
        private void processNextPageRequest()
        {
            // Unsubscribing and disabling all buttons stops double clicks from requesting two page
            // changes; setNewPage turns them back on for the next page.
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
            {
                onNextPageRequested();
            }
        }

        /// <summary>
        /// Previous page button event handler.
        /// </summary>
        /// <param name="sender">Sender object instance.</param>
        /// <param name="e">Event data.</param>
        private void previousButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
            {
                onPreviousPageRequested();
            }
        }

        /// <summary>
        /// Finish button event handler.
        /// </summary>
        /// <param name="sender">Sender object instance.</param>
        /// <param name="e">Event data.</param>
        private void finishButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
            {
                // Listeners are told first, while the current page is still in place, then the
                // window closes.
                onFinalPageClosing();
                Close();
            }
        }

        /// <summary>
        /// Disable buttons.
        /// </summary>
        private void disableButtons()
        {
            // Back is hidden rather than disabled, matching how setButtonsAvailability shows it.
            _backButton.Visible = false;
            _cancelButton.Enabled = false;
            _nextButton.Enabled = false;
            _finishButton.Enabled = false;
        }

        /// <summary>
        /// Notify about PageRequested request.
        /// </summary>
        private void onNextPageRequested()
        {
            if (NextPageRequested != null)
            {
                NextPageRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notify about PreviousPageRequested request.
        /// </summary>
        private void onPreviousPageRequested()
        {
            if (PreviousPageRequested != null)
            {
                PreviousPageRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notify about FinalPageClosing request.
        /// </summary>
        private void onFinalPageClosing()
        {
            if (FinalPageClosing != null)
            {
                FinalPageClosing(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
