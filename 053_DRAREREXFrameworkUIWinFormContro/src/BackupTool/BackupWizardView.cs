/*
 * Hosts a fixed-size backup wizard made of a header with two labels, a page area and a footer with
 * back and next buttons. Setting Page swaps the hosted page control and rebinds the header labels
 * to the page's Header and HeaderDescription. It also resizes the header and page area, and
 * derives button text and visibility from the page's flags. The buttons are worked out again
 * whenever the page raises PropertyChanged for one of those flags. A click, or a request from the
 * page itself, unhooks and disables both buttons and then raises NextPageRequested,
 * PreviousPageRequested or FinalPageClosing; the buttons respond again only after a new Page is
 * set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.BackupTool
{
    public partial class BackupWizardView : SyscommandInjectoredForm, IWizardView, IThemeable
    {
        public const string WIN_FORM_APPEARANCE_SKIN_ID = "{4EEE7476-FB0A-4232-BBA1-641C7B39AE43}";

        /// <summary>
        /// Name of the label property that refreshBinding binds to the page's header and
        /// description properties.
        /// </summary>
        private const string TEXT_PROPERTY_LABEL_NAME = "Text";

        private const int HEADER_LABEL_TOP = 7;
        private const int SUBHEADER_LABEL_TOP = 31;
        private const int HEADER_BOTTOM_PADDING = 10;
        /// <summary>
        /// Lower and upper limits for the header height in recalcHeaderHeight; the upper one is
        /// also the highest the page area's top may sit.
        /// </summary>
        private const int MIN_HEADER_HEIGHT = 40;
        private const int MAX_HEADER_HEIGHT = 93;

        /// <summary>
        /// The page now shown, set only through setNewPage and null until the first page arrives.
        /// </summary>
        private IPage _currentPage;
        private readonly IThemeManager _themeManager;
        private readonly IWinFormControlAppearanceSetter _appearanceSetter;

        /// <summary>
        /// With no theme manager, registerSkin leaves Style null, so applyStyle keeps the
        /// designer's fonts; SkinId is empty here.
        /// </summary>
        public BackupWizardView()
            : this(null, string.Empty, null)
        {
        }

        /// <summary>
        /// registerSkin runs before InitializeComponent, so Style is created (or stays null) before
        /// any control exists. applyStyle needs both Style and the labels, so it runs last among
        /// the setup steps. The captions set at the end replace the designer's placeholder button
        /// texts.
        /// </summary>
        public BackupWizardView(IThemeManager themeManager, string skinId, IWinFormControlAppearanceSetter appearanceSetter)
        {
            SkinId = skinId;
            _themeManager = themeManager;
            _appearanceSetter = appearanceSetter;

            registerSkin();
            InitializeComponent();
            setupControls();
            applyExternalResources();
            setWinFormControlsAppearance();
            applyStyle();

            Text = LocalizationManager.GetOsSpecificString("BackupTool_Header");
            _backButton.Text = "<< " + StringResources.LicenseTool_BackButton;
            _nextButton.Text = StringResources.LicenseTool_NextButton + " >>";
        }

        /// <summary>
        /// Re-applies the designed layout: back sits at (250, 10) and next one button width plus 10
        /// to its right, at (383, 10). The header font set here is replaced by applyStyle when the
        /// style supplies one.
        /// </summary>
        private void setupControls()
        {
            int borderHeight = 418;

            var buttonSize = new Size(123, 24);
            var buttonNextOffset = new Point(250, HEADER_BOTTOM_PADDING);
            var spaceBetweenButtons = HEADER_BOTTOM_PADDING;
            _nextButton.Location = buttonNextOffset + new Size(spaceBetweenButtons + buttonSize.Width, 0);
            _nextButton.Size = buttonSize;

            _backButton.Location = buttonNextOffset;
            _backButton.Size = buttonSize;

            _headerLabel.Font = FontFactory.MakeShortSpaceFont(12.0f, FontStyle.Bold, GraphicsUnit.Point, 1);
            _borderPanel.Size = new Size(625, borderHeight);
            _footer.Size = new Size(623, 75);
        }

        /// <summary>
        /// Raised when next is used on a page that is not the finish page, and also when continue
        /// is used on the finish page.
        /// </summary>
        public event EventHandler NextPageRequested;

        public event EventHandler PreviousPageRequested;

        /// <summary>
        /// Raised just before the form closes from the finish page.
        /// </summary>
        public event EventHandler FinalPageClosing;

        /// <summary>
        /// This view has no cancel button, so it never reports an aborted process.
        /// </summary>
        event DataEventHandler<bool> IWizardView.ProcessAborted { add { } remove { } }

        public string SkinId { get; }

        /// <summary>
        /// Created empty by registerSkin when a theme manager is given and read by applyStyle;
        /// otherwise null unless set from outside.
        /// </summary>
        public BackupWizardViewStyle Style { get; set; }

        public IPage Page
        {
            get { return _currentPage; }
            set
            {
                setNewPage(value);
            }
        }

        /// <summary>
        /// Back shows only when show is true and the current page allows going back, so
        /// ShowButtons(true) can still leave it hidden; a page must already be set.
        /// </summary>
        public void ShowButtons(bool show)
        {
            _nextButton.Visible = show;
            _backButton.Visible = show && _currentPage.IsPreviousPageAvailable;
        }

        private void setNewPage(IPage newPage)
        {
            //Although it is not intuitive, but we must process all events in message queue
            //Otherwise all Events will be processing in form DoSomething() method and all DataBinding events will be mess
            //What we should do is call DataBind after DoSomething() form method execution. 
            Application.DoEvents();

            // The old page's handlers and the click handlers come off first. This stops the old
            // page from driving the view and keeps subscribeButtonsEvent below from attaching the
            // click handlers twice.
            if (_currentPage != null)
            {
                _currentPage.NextPageRequested -= currentPage_NextPageRequested;
                _currentPage.PropertyChanged -= currentPage_PropertyChanged;
                unsubscribeButtonsEvent();
            }

            _currentPage = Guard.ArgumentNotNull(newPage, "newPage");

            // Only one page control lives in the container, docked to fill the page area.
            _pageContainer.Controls.Clear();

            newPage.Content.Dock = DockStyle.Fill;
            _pageContainer.Controls.Add(newPage.Content);
            _currentPage.NextPageRequested += currentPage_NextPageRequested;
            _currentPage.PropertyChanged += currentPage_PropertyChanged;
            // Button state is set before the click handlers are attached again, so the buttons
            // already show the new page's flags when they start to respond.
            setButtonsAvailability();
            subscribeButtonsEvent();
            // Besides binding the labels, this resizes the header for the new texts.
            refreshBinding(newPage);
            // Registers this view as the IWizardView instance each time a page is set.
            ServiceLocator.RegisterInstance<IWizardView>(this);
        }

        private void currentPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the four navigation flags change the buttons; header and description text reach
            // the labels through their data bindings instead.
            if (e.PropertyName == BasePage.IS_NEXT_PAGE_AVAILABLE_PROPERTY_NAME
                || e.PropertyName == BasePage.IS_PREVIOUS_PAGE_AVAILABLE_PROPERTY_NAME
                || e.PropertyName == BasePage.IS_FINISH_PAGE_PROPERTY_NAME
                || e.PropertyName == BasePage.IS_CANCEL_AVAILABLE_PROPERTY_NAME)
            {
                setButtonsAvailability();
            }
        }

        /// <summary>
        /// On the finish page, next shows the finish caption and is always enabled, and back
        /// becomes a continue button. Back is visible when going back is allowed, or on the finish
        /// page unless a BasePage turns ShowContinueButton off; pages not derived from BasePage
        /// always show it there. For example, a finish page with IsPreviousPageAvailable false and
        /// ShowContinueButton false hides back.
        /// </summary>
        private void setButtonsAvailability()
        {
            _nextButton.Text = _currentPage.IsFinishPage ? StringResources.LicenseTool_FinishButton
                : StringResources.LicenseTool_NextButton + " >>";

            _nextButton.Enabled = _currentPage.IsNextPageAvailable || _currentPage.IsFinishPage;

            var basePageWithFinishPage = _currentPage as BasePage;
            var shouldShowContinueButton = basePageWithFinishPage == null || basePageWithFinishPage.ShowContinueButton;

            _backButton.Text = _currentPage.IsFinishPage ? StringResources.LicenseTool_ContinueButton
              : "<< " + StringResources.LicenseTool_BackButton;

            _backButton.Visible = _currentPage.IsPreviousPageAvailable || (_currentPage.IsFinishPage && shouldShowContinueButton);
        }

        /// <summary>
        /// A page that asks to advance by itself, for example through BasePage.ToNextPage, takes
        /// the same path as a click; focus first moves to the next button.
        /// </summary>
        private void currentPage_NextPageRequested(object sender, EventArgs e)
        {
            _nextButton.Select();
            processNextPageRequest();
        }

        /// <summary>
        /// Attached once per page by setNewPage and removed by every navigation step, so each click
        /// is handled at most once per page.
        /// </summary>
        private void subscribeButtonsEvent()
        {
            _backButton.Click += previousButton_Click;
            _nextButton.Click += nextButton_Click;
        }

        private void unsubscribeButtonsEvent()
        {
            _backButton.Click -= previousButton_Click;
            _nextButton.Click -= nextButton_Click;
        }

        /// <summary>
        /// Old bindings are cleared first, because WinForms refuses a second binding on the same
        /// property. The header height is then worked out from the texts the new bindings just put
        /// in the labels.
        /// </summary>
        private void refreshBinding(IPage page)
        {
            //clear up Datasources
            _headerLabel.DataBindings.Clear();
            _headerLabel.DataBindings.Add(TEXT_PROPERTY_LABEL_NAME, page, BasePage.HEADER_PROPERTY_NAME, false, DataSourceUpdateMode.OnPropertyChanged);

            _subHeaderLabel.DataBindings.Clear();
            _subHeaderLabel.DataBindings.Add(TEXT_PROPERTY_LABEL_NAME, page, BasePage.DESCRIPTION_PROPERTY_NAME, false, DataSourceUpdateMode.OnPropertyChanged);

            recalcHeaderHeight(_headerLabel.Text, _subHeaderLabel.Text);
        }

        /// <summary>
        /// Without a theme manager nothing happens and Style stays null.
        /// </summary>
        private void registerSkin()
        {
            if (_themeManager == null)
            {
                return;
            }

            Style = new BackupWizardViewStyle();
            _themeManager.Apply(this);
        }

        private void applyExternalResources()
        {
            BackgroundImage = OemResources.BackupWizard_Background;
            Icon = OemResources.Backup;
        }

        /// <summary>
        /// Does nothing when no appearance setter was passed.
        /// </summary>
        private void setWinFormControlsAppearance()
        {
            _appearanceSetter?.SetAppearance(this);
        }

        private void applyStyle()
        {
            // A theme that holds no skin for this view leaves its fonts unset: the designer's fonts stay then.
            if (Style?.HeaderFont == null)
            {
                return;
            }

            _headerLabel.Font = Style.HeaderFont.GetFont();
            _subHeaderLabel.Font = Style.SubHeaderFont.GetFont();
            _headerLabel.ForeColor = _subHeaderLabel.ForeColor = Style.ForeColor;
        }

        /// <summary>
        /// Returns 0 for an empty label or a width of zero or less. Otherwise it returns the
        /// label's preferred height with its width held at the given value, so wrapped text gives a
        /// larger height.
        /// </summary>
        private int measureLabelHeight(Label label, int width)
        {
            if (string.IsNullOrEmpty(label.Text) || width <= 0)
            {
                return 0;
            }

            var measured = label.GetPreferredSize(new Size(width, 0));
            return measured.Height;
        }

        /// <summary>
        /// Example: a description measured at 26 gives 31 + 26 + 10 = 67, which lies inside 40 to
        /// 93, so the header is 67 high. With a shift of 0 the page area top is max(67, 93) = 93,
        /// and its height is 418 - 93 - 75 = 250.
        /// </summary>
        private void recalcHeaderHeight(string headerText, string descriptionText)
        {
            // The OEM vertical shift, 0 by default, moves the header down and can push the page
            // area below 93.
            var shift = OemBackupWizard.VerticalShift.WhereDefaultValue(0);
            // Compute desired header height based on which labels are visible
            int desiredHeaderHeight;
            int effectiveHeaderHeight;
            // 7 and 31 are the designed tops of the header and subheader labels; only the lowest
            // visible label decides the height.
            if (string.IsNullOrWhiteSpace(descriptionText))
            {
                // Only header visible: [7 + measured + padding]
                var headerMeasured = measureLabelHeight(_headerLabel, _headerLabel.Width);
                desiredHeaderHeight = 7 + headerMeasured + HEADER_BOTTOM_PADDING;
            }
            else
            {
                // Both labels visible: [31 + measured + padding]
                var subHeaderMeasured = measureLabelHeight(_subHeaderLabel, _subHeaderLabel.Width);
                desiredHeaderHeight = 31 + subHeaderMeasured + HEADER_BOTTOM_PADDING;
            }

            effectiveHeaderHeight = Math.Max(MIN_HEADER_HEIGHT,
                Math.Min(desiredHeaderHeight, MAX_HEADER_HEIGHT));

            var fixedPageContainerTop = MAX_HEADER_HEIGHT;
            // Because of the Max, the page area never starts above MAX_HEADER_HEIGHT, even when
            // the header is shorter.
            var effectivePageContainerTop = Math.Max(
                shift + effectiveHeaderHeight, fixedPageContainerTop);

            // Avoid layout churn
            if (_header.Height == effectiveHeaderHeight && _pageContainer.Top == effectivePageContainerTop)
            {
                return;
            }

            // Reached only when the header height or the page area top differs from the current
            // layout.
            _header.Location = new Point(0, shift);
            _header.Size = new Size(623, effectiveHeaderHeight);

            _pageContainer.Location = new Point(0, effectivePageContainerTop);
            _pageContainer.Size = new Size(623, _borderPanel.Height - effectivePageContainerTop - _footer.Height);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            processNextPageRequest();
        }

        /// <summary>
        /// When the program runs as the shell, closing the wizard starts the main program.
        /// </summary>
        private void BackupWizardView_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!ShellManager.UseAsShell)
            {
                return;
            }

            var launcher = new ProcessLauncher(PathUtility.GetMainProgramPath(), true, true);
            launcher.Start();
        }

        /// <summary>
        /// The buttons are unhooked and disabled before anything else, so a second click or page
        /// request cannot raise an event twice. A null page leaves them disabled. On the finish
        /// page FinalPageClosing is raised before Close; otherwise NextPageRequested is raised.
        /// </summary>
        private void processNextPageRequest()
        {
            unsubscribeButtonsEvent();
            disableButtons();

            if (_currentPage == null)
            {
                return;
            }

            if (_currentPage.IsFinishPage)
            {
                onFinalPageClosing();
                Close();
            }
            else
            {
                onNextPageRequested();
            }
        }

        /// <summary>
        /// Same lockout as processNextPageRequest. Away from the finish page this raises
        /// PreviousPageRequested.
        /// </summary>
        private void previousButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();

            if (_currentPage == null)
            {
                return;
            }

            if (_currentPage.IsFinishPage)
            {
                // When on the Finish page (continue button visible), continue should proceed to next flow instead of previous page
                onNextPageRequested();
            }
            else
            {
                onPreviousPageRequested();
            }
        }

        /// <summary>
        /// Back is hidden rather than disabled; setButtonsAvailability restores both buttons for
        /// the next page.
        /// </summary>
        private void disableButtons()
        {
            _backButton.Visible = false;
            _nextButton.Enabled = false;
        }

        private void onNextPageRequested()
        {
            CallHelper.Call(this, NextPageRequested);
        }

        private void onPreviousPageRequested()
        {
            CallHelper.Call(this, PreviousPageRequested);
        }

        private void onFinalPageClosing()
        {
            CallHelper.Call(this, FinalPageClosing);
        }
    }

    /// <summary>
    /// Theme data for the view. applyStyle reads HeaderFont, SubHeaderFont and ForeColor, and skips
    /// all three when HeaderFont is null.
    /// </summary>
    [Serializable]
    public class BackupWizardViewStyle
    {
        public ThemeFont HeaderFont { get; set; }
        public ThemeFont SubHeaderFont { get; set; }
        public Color ForeColor { get; set; }
        public FlatStyle ComboBoxFlatStyle { get; set; }
    }
}
