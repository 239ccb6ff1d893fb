/*
 * Hosts the pages of a support wizard in a fixed window with Back, Next, Finish and Cancel
 * buttons, and turns button presses into events for whatever drives the wizard. Assigning Page
 * swaps the page's Content into the container, rewires the page and button handlers, and sets
 * button states from the page's flags. Each button handler first detaches all button clicks and
 * disables the buttons, so further clicks do nothing until the driver assigns the next Page.
 * Closing the form always raises ProcessAborted with true, also after Finish.
 */
using System;
using System.Windows.Forms;
using DRAREREX.LanriNix.Support;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.SupportTool.Wizard
{
	public partial class SupportWizardView : Form, IWizardView, IThemeable
	{

		#region Fields

		public const string WIN_FORM_APPEARANCE_SKIN_ID = "{1E5E5AA2-3398-43C4-93D9-844E57F7B62F}";

		private IPage _currentPage;
		private readonly IThemeManager _themeManager;

		#endregion

		#region Constructors

		
		/// <summary>
		/// The theme is applied before the controls exist. Within the constructor, Style is set
		/// only when a theme manager is passed, and applyStyle then copies its flat style to the
		/// buttons.
		/// </summary>
		public SupportWizardView(IThemeManager themeManager, string skinId)
		{

			SkinId = skinId;
			_themeManager = themeManager;

			registerSkin();

			InitializeComponent();
			applyStyle();
			Text = LocalizationManager.GetOsSpecificString("Utility_Header");
		}		

		#endregion

		#region Public methods

		public IPage Page
		{
			get { return _currentPage; }
			set { setNewPage(value); }
		}
		public string SkinId { get; }
		public SupportWizardViewStyle Style { get; set; }
		#endregion

		#region Private methods

		void IWizardView.Close()
		{
			Close();
		}

		public void ShowButtons(bool show)
		{
			_nextButton.Visible = show;
			// Back is visible only when buttons are shown and the current page allows going back.
			// A page must already be set before this is called.
			_backButton.Visible = show && _currentPage.IsPreviousPageAvailable;
		}

		private void applyStyle()
		{
			if (Style == null)
			{
				return;
			}
			// The finish button keeps its designer flat style.
			_backButton.FlatStyle = _cancelButton.FlatStyle = _nextButton.FlatStyle = Style.ButtonsFlatStyle;
		}

		private void setNewPage(IPage newPage)
		{
			Application.DoEvents();
			if (_currentPage != null)
			{
				_currentPage.NextPageRequested -= currentPage_NextPageRequested;
				_currentPage.PropertyChanged -= currentPage_PropertyChanged;
				unsubscribeButtonsEvent();
			}
			_currentPage = Guard.ArgumentNotNull(newPage, "NewPage");
			// The container holds one page at a time, and the new Content is docked to fill it.
			_pageContainer.Controls.Clear();
			_pageContainer.Controls.Add(newPage.Content);
			newPage.Content.Dock = DockStyle.Fill;
			_backButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_BackButton;
			_nextButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_NextButton;
			_finishButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_FinishButton;
			_cancelButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_CancelButton;
			_finishButton.Enabled = true;

			_currentPage.NextPageRequested += currentPage_NextPageRequested;
			_currentPage.PropertyChanged += currentPage_PropertyChanged;

			_currentPage.CloseRequested += (s, e) => Close();

			// Buttons disabled by the previous click handler get their states back here from the
			// new page's flags, and only after that do clicks reach the handlers again.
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

		private void currentPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Invoke runs the refresh on the form's thread, so a page may raise PropertyChanged
			// from a worker thread.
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
			// Focus moves to Next before the request takes the same path as a Next click.
			_nextButton.Select();
			processNextPageRequest();
		}
		#region Subscribe\Unsubscribe events handlers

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
		#endregion

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			unsubscribeButtonsEvent();
			// After Finish, Close also comes here, so FinalPageClosing is followed by
			// ProcessAborted with true.
			onWorkAborted(true);
			base.OnClosing(e);
		}

		void cancelButton_Click(object sender, EventArgs e)
		{
			unsubscribeButtonsEvent();
			// Cancel raises ProcessAborted with false and does not close the form itself.
			onWorkAborted(false);
		}

		void nextButton_Click(object sender, EventArgs e)
		{
			processNextPageRequest();
		}
		private void processNextPageRequest()
		{			
			unsubscribeButtonsEvent();
			disableButtons();
			if (_currentPage != null)
			{
                onNextPageRequested();
			}
		}

		void previousButton_Click(object sender, EventArgs e)
		{
			unsubscribeButtonsEvent();
			disableButtons();
			if (_currentPage != null)
			{
                onPreviousPageRequested();
			}
		}

		void finishButton_Click(object sender, EventArgs e)
		{
			unsubscribeButtonsEvent();
			disableButtons();
			if (_currentPage != null)
			{				
                onFinalPageClosing();
				Close();
			}
		}

		private void disableButtons()
		{
			_backButton.Enabled = false;
			_cancelButton.Enabled = false;
			_nextButton.Enabled = false;
			_finishButton.Enabled = false;
		}

		#region Raising events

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
			CallHelper.Call(ProcessAborted, this, clossing);
		}
		#endregion

		#endregion

		#region Events
		public event EventHandler NextPageRequested;

		public event EventHandler PreviousPageRequested;

		public event EventHandler FinalPageClosing;

		public event DataEventHandler<bool> ProcessAborted;
		#endregion
	}
}
