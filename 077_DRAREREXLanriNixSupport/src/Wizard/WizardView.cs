/*
 * A fixed-size wizard window that shows one IPage at a time in a panel beside a banner image. It
 * turns its Back, Next, Finish and Cancel buttons into events for an outside controller, which
 * answers by assigning a new Page. After Next, Back or Finish, every button handler is
 * unsubscribed and every button disabled; they come back only when Page is set again, which
 * re-subscribes them and reads their state from the page's flags. Closing the window any way other
 * than Finish asks the user to confirm and raises ProcessAborted if they agree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.LanriNix.SupportTool.Resources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.LanriNix.Support.Wizard
{
    public class WizardView : Form, IWizardView
    {
        private IPage _currentPage;
        /// <summary>
        /// Set only by Finish, so that OnClosing skips both the confirmation prompt and
        /// ProcessAborted.
        /// </summary>
        private bool _isFinalClosing;

        public WizardView()
        {
            InitializeComponent();
            Text = StringResources.Utility_Header;
        }

        public event EventHandler NextPageRequested;

        public event EventHandler PreviousPageRequested;

        public event EventHandler FinalPageClosing;

        public event EventHandler ProcessAborted;

        public IPage Page
        {
            get { return _currentPage; }
            set { setNewPage(value); }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (_isFinalClosing == false)
            {
                // Every close except Finish goes through this Yes/No prompt, including the
                // title-bar close and Cancel; answering No keeps the window open.
                DialogResult result = LocalizedMessageBox.Show(null
                    , StringResources.WizardView_ClosingMessage
                    , string.Empty
                    , MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question
                    , MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                onWorkAborted();
            }

            base.OnClosing(e);
        }

        private void setNewPage(IPage newPage)
        {
            // Pumps pending window messages before the old page is swapped out.
            Application.DoEvents();
            // Detaches from the previous page so its events no longer reach this view.
            if (_currentPage != null)
            {
                _currentPage.NextPageRequested -= currentPage_NextPageRequested;
                _currentPage.PropertyChanged -= currentPage_PropertyChanged;
                unsubscribeButtonsEvent();
            }

            // A null page is rejected here, after the old page has already been detached.
            _currentPage = Guard.ArgumentNotNull(newPage, "NewPage");
            _pageContainer.Controls.Clear();
            _pageContainer.Controls.Add(newPage.Content);
            newPage.Content.Dock = DockStyle.Fill;
            _backButton.Text = StringResources.Global_BackButton;
            _nextButton.Text = StringResources.Global_NextButton;
            _finishButton.Text = StringResources.Global_FinishButton;
            _cancelButton.Text = StringResources.Global_CancelButton;
            // Finish must be re-enabled here because disableButtons turns it off, and
            // setButtonsAvailability only changes its visibility.
            _finishButton.Enabled = true;
            _currentPage.NextPageRequested += currentPage_NextPageRequested;
            _currentPage.PropertyChanged += currentPage_PropertyChanged;
            setButtonsAvailability();
            // Every button handler unsubscribes before a new page is set, so each click handler
            // ends up attached exactly once.
            subscribeButtonsEvent();
        }

        private void currentPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs the update on the window's thread whichever thread raised
            // PropertyChanged, and it waits until the update is done.
            Invoke(new MethodInvoker(setButtonsAvailability));
        }

        private void setButtonsAvailability()
        {
            _nextButton.Enabled = _currentPage.IsNextPageAvailable;
            _backButton.Enabled = _currentPage.IsPreviousPageAvailable;
            // Finish sits at the same location as Next and is added to Controls before it, so on a
            // finish page Finish covers Next.
            _finishButton.Visible = _currentPage.IsFinishPage;
            _cancelButton.Enabled = _currentPage.IsCancelAvailable;
        }

        private void currentPage_NextPageRequested(object sender, EventArgs e)
        {
            // Moves focus to Next before the request, matching a real click.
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

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Handlers are removed during Close so that repeated clicks cannot raise a second
            // prompt. Afterward, the form is still undisposed with DialogResult None only when the
            // user refused to close, and only then are the handlers reattached.
            unsubscribeButtonsEvent();
            Close();
            if (!IsDisposed && DialogResult == DialogResult.None)
                subscribeButtonsEvent();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            processNextPageRequest();
        }

        private void processNextPageRequest()
        {
            unsubscribeButtonsEvent();
            // The buttons stay disabled and unsubscribed until the controller assigns a new Page.
            disableButtons();
            if (_currentPage != null)
                onNextPageRequested();
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
                onPreviousPageRequested();
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            unsubscribeButtonsEvent();
            disableButtons();
            if (_currentPage != null)
            {
                // Set before Close so OnClosing skips the prompt; FinalPageClosing is raised while
                // the window is still open.
                _isFinalClosing = true;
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

        private void onNextPageRequested()
        {
            var handler = NextPageRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void onPreviousPageRequested()
        {
            var handler = PreviousPageRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void onFinalPageClosing()
        {
            var handler = FinalPageClosing;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void onWorkAborted()
        {
            var handler = ProcessAborted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the banner panel on the left, the page panel to its right and the buttons along
        /// the bottom. The button texts set here are replaced by localized strings in setNewPage.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WizardView));
            _cancelButton = new Button();
            _nextButton = new Button();
            _backButton = new Button();
            _bottomLine = new Label();
            _pageContainer = new Panel();
            _finishButton = new Button();
            _header = new Panel();
            SuspendLayout();
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cancelButton.Location = new Point(588, 411);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(92, 23);
            _cancelButton.TabIndex = 0;
            _cancelButton.Text = "<Cancel>";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _nextButton
            // 
            _nextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _nextButton.Location = new Point(475, 411);
            _nextButton.Name = "_nextButton";
            _nextButton.Size = new Size(92, 23);
            _nextButton.TabIndex = 0;
            _nextButton.Text = "Next";
            _nextButton.UseVisualStyleBackColor = true;
            // 
            // _backButton
            // 
            _backButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _backButton.Location = new Point(377, 411);
            _backButton.Name = "_backButton";
            _backButton.Size = new Size(92, 23);
            _backButton.TabIndex = 0;
            _backButton.Text = "<Back>";
            _backButton.UseVisualStyleBackColor = true;
            // 
            // _bottomLine
            // 
            _bottomLine.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _bottomLine.BorderStyle = BorderStyle.Fixed3D;
            _bottomLine.Location = new Point(0, 398);
            _bottomLine.Name = "_bottomLine";
            _bottomLine.Size = new Size(698, 2);
            _bottomLine.TabIndex = 1;
            // 
            // _pageContainer
            // 
            _pageContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _pageContainer.BackColor = Color.White;
            _pageContainer.Location = new Point(195, 0);
            _pageContainer.Name = "_pageContainer";
            _pageContainer.Size = new Size(499, 399);
            _pageContainer.TabIndex = 3;
            // 
            // _finishButton
            // 
            _finishButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _finishButton.Location = new Point(475, 411);
            _finishButton.Name = "_finishButton";
            _finishButton.Size = new Size(92, 23);
            _finishButton.TabIndex = 0;
            _finishButton.Text = "<Finish>";
            // 
            // _header
            // 
            _header.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _header.BackgroundImage = Properties.Resources.ToolSplashTall;
            _header.BackgroundImageLayout = ImageLayout.Zoom;
            _header.Location = new Point(0, 0);
            _header.Margin = new Padding(0);
            _header.Name = "_header";
            _header.Size = new Size(196, 399);
            _header.TabIndex = 0;
            // 
            // WizardView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(692, 446);
            Controls.Add(_bottomLine);
            Controls.Add(_backButton);
            Controls.Add(_finishButton);
            Controls.Add(_nextButton);
            Controls.Add(_cancelButton);
            Controls.Add(_pageContainer);
            Controls.Add(_header);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "WizardView";
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }

        private IContainer components;
        private Button _cancelButton;
        private Button _nextButton;
        private Button _backButton;
        private Label _bottomLine;
        private Panel _pageContainer;
        private Button _finishButton;
        private Panel _header;
    }
}
