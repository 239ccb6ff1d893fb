/*
 * A rounded white panel with a marquee bar and title runs a function on a thread-pool thread while
 * it sits centered over the wizard view taken from ServiceLocator. The constructor records the
 * creating thread's culture and UI culture, and the worker reapplies them. DoAsyncWorkAsync
 * attaches the panel to the host and hides the wizard buttons. It then awaits the work, logs and
 * rethrows any exception, and in finally restores the buttons and detaches the panel. While
 * attached, the host's Resize event keeps the panel centered.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using ProgressBar = System.Windows.Forms.ProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.Wizard
{
    public partial class ProgressWindow<T> : UserControl
    {
        /// <summary>
        /// Builds a context logger on each access.
        /// </summary>
        private static ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ProgressWindow<T>>();

        private readonly CultureInfo _mainThreadCulture;
        private readonly CultureInfo _mainThreadCultureUi;

        private Control _hostControl;

        public ProgressWindow(Action<Control> configureAppearance)
        {
            if (configureAppearance == null)
            {
                throw new ArgumentNullException(nameof(configureAppearance));
            }

            InitializeComponent();
            // Read on the constructing thread and reapplied inside Task.Run, so the work formats
            // and localizes the same way as the UI.
            _mainThreadCulture = Thread.CurrentThread.CurrentCulture;
            _mainThreadCultureUi = Thread.CurrentThread.CurrentUICulture;

            // Runs after InitializeComponent so it can override designer settings. The panel then
            // stays hidden until it is attached.
            configureAppearance.Invoke(this);

            Visible = false;
        }

        public async Task<T> DoAsyncWorkAsync(Func<T> action, string title)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            _label.Text = title;

            // The view must be registered and be a Control. Otherwise InvalidOperationException is
            // thrown before any UI changes.
            var wizardView = ServiceLocator.GetInstance<IWizardView>();
            if (wizardView == null)
            {
                throw new InvalidOperationException("Wizard view is not registered.");
            }

            if (!(wizardView is Control hostControl))
            {
                throw new InvalidOperationException("Wizard view must be a Control to host progress window.");
            }

            attachToHost(hostControl);
            wizardView.ShowButtons(false);

            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the finally block
                // touches controls on the UI thread.
                return await Task.Run(() =>
                    {
                        Thread.CurrentThread.CurrentCulture = _mainThreadCulture;
                        Thread.CurrentThread.CurrentUICulture = _mainThreadCultureUi;

                        return action();
                    })
                    .ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while executing async action.");
                throw;
            }
            finally
            {
                wizardView.ShowButtons(true);
                detachFromHost();
            }
        }

        private void onHostResize(object sender, EventArgs e)
        {
            centerInHost();
        }

        private void centerInHost()
        {
            if (_hostControl == null || _hostControl.IsDisposed)
            {
                return;
            }

            var hostSize = _hostControl.ClientSize;
            // Example: host 600x400 and panel 495x78 give x = 105/2 = 52 and y = 322/2 = 161. When
            // the host is smaller than the panel, Math.Max keeps the offset at 0.
            int x = Math.Max(0, (hostSize.Width - Width) / 2);
            int y = Math.Max(0, (hostSize.Height - Height) / 2);
            Location = new Point(x, y);
        }

        /// <summary>
        /// Clips the control to a rectangle with rounded corners of 10-pixel diameter. The region
        /// is rebuilt on each paint, so it follows the current size.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (var renderPath = new GraphicsPath())
            {
                renderPath.StartFigure();
                renderPath.AddArc(0, 0, 10, 10, 180, 90);
                renderPath.AddLine(10, 0, Width - 10, 0);
                renderPath.AddArc(Width - 10, 0, 10, 10, 270, 90);
                renderPath.AddLine(Width, 10, Width, Height - 10);
                renderPath.AddArc(Width - 10, Height - 10, 10, 10, 0, 90);
                renderPath.AddLine(Width - 10, Height, 10, Height);
                renderPath.AddArc(0, Height - 10, 10, 10, 90, 90);
                renderPath.CloseFigure();
                Region = new Region(renderPath);
            }
        }

        private void attachToHost(Control hostControl)
        {
            // Throws on a null host. The panel is added only if it isn't already a child. Anchor
            // None stops host layout from stretching it, and centering is done through the Resize
            // handler.
            _hostControl = hostControl ?? throw new ArgumentNullException(nameof(hostControl));

            if (Parent != hostControl)
            {
                hostControl.Controls.Add(this);
            }

            Anchor = AnchorStyles.None;
            Visible = true;
            BringToFront();

            _hostControl.Resize += onHostResize;
            centerInHost();
        }

        private void detachFromHost()
        {
            // Unsubscribes before removing the panel, so later host resizes no longer move it.
            // When no host is attached, it only resets Parent and hides the panel.
            if (_hostControl != null)
            {
                _hostControl.Resize -= onHostResize;

                if (_hostControl.Controls.Contains(this))
                {
                    _hostControl.Controls.Remove(this);
                }
            }

            _hostControl = null;
            Parent = null;
            Visible = false;
        }
    }
}
