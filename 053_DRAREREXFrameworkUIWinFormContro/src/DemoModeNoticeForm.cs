/*
 * Shows a borderless notice dialog about demo or inactive licensing, with an optional list of
 * license states for each server. The constructor sets text, theme and the look driven by Style
 * once. Callers then fill the list with AddServerNotice, call SetDemoState to pick the headline
 * text and the meaning of the second button, and show the form. Selecting a list row writes an
 * explanation for that server into the description label, using the status stored in the row's
 * Tag. The form closes through the second button, through RemoveServerNotice once the list is
 * empty, or through the launch button, whose dialog result is OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvivio.Bl.License;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public sealed partial class DemoModeNoticeForm : Form, IThemeable
    {
        private readonly Bitmap _overrideBackground;

        /// <summary>
        /// Style is assigned before anything else because the two private helpers at the end read
        /// it, and they are called only from here. InitializeComponent must run before any control
        /// is touched. SetAppearance and the theme Apply run before the Style-driven code, so
        /// values taken from Style afterwards take precedence wherever both set the same property.
        /// </summary>
        public DemoModeNoticeForm(string skinId, Bitmap overrideBackground)
        {
            SkinId = skinId;
            _overrideBackground = overrideBackground;
            Style = new DemoModeNoticeFormStyle();
            InitializeComponent();
            DoubleBuffered = true;
            AllowTransparency = false;
            Icon = OemResources.ConfiguratorAppIcon;
            Text = LocalizationManager.GetOsSpecificString("ConnectionForm_FormCaptionText");
            _buttonLaunchActivation.Text = StringResources.Global_LaunchActivationTool;
            _buttonContinueOrClose.Text = StringResources.Global_Continue;
            _serverNameColumnHeader.Text = StringResources.DemoModeNoticeForm_ServerName;
            _serverStatusColumnHeader.Text = StringResources.DemoModeNoticeForm_LicenseStatus;
            _buttonLaunchActivation.Visible = true;

            var appearanceSetter = ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>();
            var themeManager = ServiceLocator.GetInstance<IThemeManager>();
            appearanceSetter.SetAppearance(this);
            themeManager.Apply(this);
            updateAppearanceOfControls();
            ApplyProjectStandardFont();
        }

        /// <summary>
        /// Takes one font for both buttons and one for both labels from the style's ThemeFont
        /// entries.
        /// </summary>
        private void ApplyProjectStandardFont()
        {
            var buttonFont = Style.ButtonFont.GetFont();
            var labelFont = Style.LabelFont.GetFont();
            _buttonLaunchActivation.Font = buttonFont;
            _buttonContinueOrClose.Font = buttonFont;
            _labelNotice.Font = labelFont;
            _stateDescLabel.Font = labelFont;
        }

        public string SkinId { get; private set; }

        public IDemoModeNoticeFormStyle Style { get; set; }

        public string Message
        {
            get { return _labelNotice.Text; }
            set { _labelNotice.Text = value; }
        }

        public int ServerNoticesCount
        {
            get { return _serverNoticesListView.Items.Count; }
        }

        /// <summary>
        /// Rows are keyed by server name. A repeated name only refreshes the status column text and
        /// keeps the row's Tag, the ServiceStatus from the first add. A new row is selected, and
        /// because the list disallows multi-select this moves the selection to it; selection
        /// changes are handled by serverNoticesListView_SelectedIndexChanged, which fills the
        /// description label.
        /// </summary>
        public void AddServerNotice(string serverName, ILicense license)
        {
            if (_serverNoticesListView.Items.ContainsKey(serverName))
            {
                _serverNoticesListView.Items[serverName].SubItems[1].Text = license.LicenseStatusDescription;
                return;
            }

            var item = new ListViewItem { Name = serverName, Text = serverName, Tag = license.ServiceStatus };
            item.SubItems.Add(license.LicenseStatusDescription);
            _serverNoticesListView.Items.Add(item);
            item.Selected = true;
        }

        /// <summary>
        /// The headline text comes from the first true flag in the order IsDemoMode,
        /// IsShowExpiredAt, IsUnavailable, with a generic inactive text otherwise; only the demo
        /// case ignores domainName. For example, a state with IsDemoMode false and IsShowExpiredAt
        /// true shows the expiry text with domainName and ExpiredAt as a short date, even if
        /// IsUnavailable is also true.
        /// </summary>
        public void SetDemoState(string domainName, DemoState demoState)
        {
            if (demoState.IsDemoMode)
            {
                string freeLicenseName;
                var productName = ProductTypeExtensions.ProductNameWithFreeLicense(out freeLicenseName);
                _labelNotice.Text = StringResources.DemoModeNoticeForm_NoticeTextFormat(productName, freeLicenseName);
            }
            else if (demoState.IsShowExpiredAt)
                _labelNotice.Text = string.Format(StringResources.ToBeExpiredNoticeForm_AnyInactiveNoticeText, domainName, demoState.ExpiredAt.ToShortDateString());
            else if (demoState.IsUnavailable)
                _labelNotice.Text = string.Format(StringResources.DemoModeNoticeForm_LicenseUnavailableNoticeText, domainName);
            else
                _labelNotice.Text = string.Format(StringResources.DemoModeNoticeForm_AnyInactiveNoticeText, domainName);

            // The list and its description label are shown only if notices were added before this
            // call; later adds do not change their visibility here.
            _serverNoticesListView.Visible = _stateDescLabel.Visible = ServerNoticesCount > 0;

            // A close button returns Cancel. Otherwise the same button reads Continue and returns
            // Ignore, so the caller can tell both apart from the OK of the launch button.
            if (demoState.CloseButtonActive)
            {
                _buttonContinueOrClose.DialogResult = DialogResult.Cancel;
                _buttonContinueOrClose.Text = StringResources.Global_Close;
                return;
            }

            _buttonContinueOrClose.DialogResult = DialogResult.Ignore;
            _buttonContinueOrClose.Text = StringResources.Global_Continue;
        }

        /// <summary>
        /// Unknown names are ignored, but the form closes whenever the list ends up empty,
        /// including a call made when no notice was ever added.
        /// </summary>
        public void RemoveServerNotice(string serverName)
        {
            if (_serverNoticesListView.Items.ContainsKey(serverName))
                _serverNoticesListView.Items.RemoveByKey(serverName);

            if (_serverNoticesListView.Items.Count == 0)
                Close();
        }

        private void updateAppearanceOfControls()
        {
            _buttonLaunchActivation.Size = Style.OkButtonSize;
            _buttonLaunchActivation.BackColor = Style.ButtonBackColor;
            _buttonLaunchActivation.ForeColor = Style.ButtonForeColor;
            _buttonLaunchActivation.FlatStyle = Style.ButtonFlatStyle;
            _buttonContinueOrClose.Size = Style.OkButtonSize;
            _buttonContinueOrClose.BackColor = Style.ButtonBackColor;
            _buttonContinueOrClose.ForeColor = Style.ButtonForeColor;
            _buttonContinueOrClose.FlatStyle = Style.ButtonFlatStyle;

            // With flat buttons, a one-pixel border in the button's back color keeps the border
            // from standing out.
            if (Style.ButtonFlatStyle == FlatStyle.Flat)
            {
                _buttonLaunchActivation.FlatAppearance.BorderSize = 1;
                _buttonLaunchActivation.FlatAppearance.BorderColor = Style.ButtonBackColor;
                _buttonContinueOrClose.FlatAppearance.BorderSize = 1;
                _buttonContinueOrClose.FlatAppearance.BorderColor = Style.ButtonBackColor;
            }

            // The background is the override bitmap if given, else the OEM login window image. The
            // form is sized exactly to it, and its Region is cut to the bitmap's non-transparent
            // pixels, so the borderless window takes the image's shape.
            BackgroundImage = _overrideBackground ?? OemResources.ConfiguratorLoginWindow;
            MinimumSize = BackgroundImage.Size;
            Size = MinimumSize;
            Region = BitmapOnConersVisiblePatternCreator.GetNotTransparentBitmapPartAsRegion((Bitmap)BackgroundImage, Color.Transparent);
            _labelNotice.ForeColor = Style.ForeColor;
        }

        private void buttonContinueOrCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// An empty selection clears the text. Otherwise the row's Tag, stored as a
        /// LicenseServiceStatus by AddServerNotice, picks the message, which is formatted with the
        /// server name: a row "srv1" with LsInvalidKey shows the invalid-key text for "srv1". Any
        /// other status leaves the label blank.
        /// </summary>
        private void serverNoticesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_serverNoticesListView.SelectedItems.Count == 0)
            {
                _stateDescLabel.Text = string.Empty;
                return;
            }

            var selectedItem = _serverNoticesListView.SelectedItems[0];
            switch ((LicenseServiceStatus)selectedItem.Tag)
            {
                case LicenseServiceStatus.LsDemoExpired:
                    _stateDescLabel.Text = string.Format(StringResources.DemoModeNoticeForm_ServerDemoExpired, selectedItem.Text);
                    break;
                case LicenseServiceStatus.LsDemoInactive:
                    _stateDescLabel.Text = string.Format(StringResources.DemoModeNoticeForm_ServerDemoInactive, selectedItem.Text);
                    break;
                case LicenseServiceStatus.LsInvalidKey:
                    _stateDescLabel.Text = string.Format(StringResources.DemoModeNoticeForm_ServerInvalidKey, selectedItem.Text);
                    break;
                default:
                    _stateDescLabel.Text = string.Empty;
                    break;
            }
        }
    }
}
