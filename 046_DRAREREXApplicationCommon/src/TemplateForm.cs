/*
 * Provides the application's top-level window, which hosts a GraphicPane rendering surface whose
 * root pane uses a SpringLayout. Inside that layout sit a full-size background image and three
 * container widgets: a header across the top, and left and right areas below it. The constructor
 * sets window defaults and, for the main instance only, registers a message router and services in
 * a LoadSequence. InitializeComponent must run before the form loads, because OnLoad, RootLayout
 * and the tooltip and rendering members all use the pane and processor it creates. The form turns
 * device-change messages, user moves and resizes, and pipe messages from another starting instance
 * into events. Throttled size changes feed ScreenScale; closing unloads the LoadSequence, and
 * Dispose releases the subject and its subscription.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Win32;
using OpenTK.Graphics;

namespace DRAREREX.Application.Common
{
    public class TemplateForm : SyscommandInjectoredForm, INewDeviceService, IMonitorForm, IForm
    {
        private static readonly DRAREREX.Framework.BaseUtils.Logging.ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<TemplateForm>();
        /// <summary>
        /// A burst of ClientSizeChanged events produces one scale check, taken only after this many
        /// seconds pass with no further event.
        /// </summary>
        private const int SIZE_CHANGED_THROTTLE_SECONDS = 1;
        /// <summary>
        /// The Windows message sent when devices are added to or removed from the system.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;

        private IImageBox _desktopBackgroundImage;
        private IToolTipProcessor _toolTipProcessor;
        private GraphicPane _graphicPane;
        private IFrameTimer _animationTimer;
        private IGraphicControlsFactory _controlsFactory;
        private IWidget _headerContainer;
        private IWidget _leftContainer;
        private IWidget _rightContainer;
        private IBusinessLayerProvider _businessProvider;
        private IRenderingContext _renderingContext;
        private bool _flashWhileNotForeground;
        private readonly WindowFlasher _windowFlasher;
        private bool _movingByUser; // A flag indicating whether the user is moving the Form explicitly

        private CompositeDisposable _cleanup; // members that need to be disposed when the instance is disposed
        private readonly WindowMessageRouter _windowMessageRouter;
        /// <summary>
        /// Collects the items and services set up for this form; OnFormClosed unloads all of them
        /// at once.
        /// </summary>
        private readonly LoadSequence _loadSequence;

        public TemplateForm(string applicationName, Icon icon, bool isMain)
        {
            IsMain = isMain;
            initFormParameters(applicationName, icon);
            // The scale starts at 1.0 and changes only when clientSizeChanged reads a different
            // screen scaling.
            ScreenScale = new BehaviorSubject<double>(1.0);
            _windowFlasher = new WindowFlasher(this);
            _loadSequence = new LoadSequence(this);
            // The size-changed subscription starts here and is disposed together with the subject
            // it publishes to.
            _cleanup = new CompositeDisposable(
                ScreenScale,
                createSizeChangedObserver());
            // Only the main form creates the router, so _windowMessageRouter stays null otherwise,
            // and OnLoad touches it only under the same check.
            if (IsMain)
            {
                _windowMessageRouter = new WindowMessageRouter();
                // The router is paired with a lambda that stops it, for use when the sequence
                // unloads at close.
                _loadSequence.Add(_windowMessageRouter, () => _windowMessageRouter.Stop());
                _loadSequence.Register<IHotKeysInputManager>(new JoysticService.HotKeysInputManager(this));
                _loadSequence.Register<INewDeviceService>(this);
            }
            // The pipe handler is attached in the constructor and detached in OnClosing only when
            // the close is not cancelled.
            listenStartupNextInstancePipe();
        }

        public event EventHandler BoundsChanged;
        public Form Form => this;
        public bool IsMain { get; }
        public BehaviorSubject<double> ScreenScale { get; }

        protected override void OnLoad(EventArgs e)
        {
            if (IsMain)
            {
                _loadSequence.Register<ISynchronizeInvoke>(this);
                // Pending window messages are pumped before the router starts.
                global::System.Windows.Forms.Application.DoEvents();
                _windowMessageRouter.Start();
            }

            // This needs _graphicPane to be non-null, so InitializeComponent must have been called
            // before the form loads; the registered lambda takes the pane out of Controls.
            _loadSequence.Add(_graphicPane, () =>
            {
                Log.Debug("Graphic pane start disposing.");
                Controls.Remove(_graphicPane);
            });

            base.OnLoad(e);
        }

        public bool FlashWhileNotForeground
        {
            get => _flashWhileNotForeground;
            set
            {
                // Assigning the current value again does nothing, so the flasher is not restarted
                // or stopped twice.
                if (_flashWhileNotForeground == value)
                    return;
                _flashWhileNotForeground = value;
                if (value)
                    _windowFlasher.StartFlashWhileNotForeground();
                else
                    _windowFlasher.StopFlashing();
            }
        }

        /// <summary>
        /// Throws if called before InitializeComponent. The cast holds because initGraphicsPane
        /// installs a SpringLayout on the root pane, and replacing that layout would make this cast
        /// throw.
        /// </summary>
        public SpringLayout RootLayout => (SpringLayout)((ILayoutableContainer)_graphicPane.RootPane).Layout;
        public IWidget RootPane => _graphicPane.RootPane;

        public IGraphicControlsFactory ControlsFactory => _controlsFactory;

        public IRenderingContext RenderingContext => _renderingContext;

        public event EventHandler DeviceCollectionChanged;
        public event EventHandler FormMaximizeRequested;

        public void AddControls(params IGraphicControl[] controls)
        {
            // Controls already in the root pane are skipped, so passing the same control twice
            // adds it once. ResumeLayout(false) does not force an immediate layout pass.
            SuspendLayout();
            foreach (var control in controls)
            {
                if (!_graphicPane.RootPane.Controls.Contains(control))
                    _graphicPane.RootPane.Controls.Add(control);
            }
            ResumeLayout(false);
        }

        public void RemoveControls(params IGraphicControl[] controls)
        {
            SuspendLayout();
            foreach (var control in controls)
                _graphicPane.RootPane.Controls.Remove(control);
            ResumeLayout(false);
        }

        public void SetToolTipAvailability(bool isToolTipAvailable)
        {
            // Needs initTooltipProcessor to have run first, or _toolTipProcessor is still null.
            _toolTipProcessor.IsEnabled = isToolTipAvailable;
        }

        /// <summary>
        /// The order of the steps matters. The tooltip processor must exist before the pane, which
        /// receives it. The background image made in initGraphicsPane must exist before its
        /// constraints are set, and the widgets from initTemplates must exist and be added before
        /// their constraints are set. Null arguments throw except dragDropManager, which is passed
        /// on unchecked.
        /// </summary>
        public void InitializeComponent(IFrameTimer animationTimer, IGraphicControlsFactory controlsFactory, IBusinessLayerProvider businessProvider, IDragDropManager dragDropManager)
        {
            _animationTimer = Guard.ArgumentNotNull(animationTimer, nameof(animationTimer));
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _businessProvider = Guard.ArgumentNotNull(businessProvider, nameof(businessProvider));
            
            SuspendLayout();

            initTooltipProcessor();
            initGraphicsPane(dragDropManager);
            setConstraintsOnTemplates();
            initTemplates();
            addTemplatesToRootPane();
            setTemplatesConstraints();

            ResumeLayout(false);
        }

        public void MakeFormContextAsCurrent()
        {
            // Valid only after initGraphicsPane has created _renderingContext.
            _renderingContext.SynchronizeContext.MakeCurrent();
        }

        public void Restore()
        {
            Win32.Restore(this);

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            Log.Info("Form closing begin...");
            // Base runs first so Closing handlers can cancel; the pipe handler is kept while the
            // form stays open.
            base.OnClosing(e);
            if (!e.Cancel)
            {
                PipeFormNotifier.Instance.RemoveMessageReceivedHandler(this);
            }
            Log.Info("Form closing end...");
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Log.Info("Form closed begin...");

            // Registered items are unloaded, including the graphic pane removal added in OnLoad,
            // before base raises FormClosed.
            _loadSequence.UnloadAll();

            base.OnFormClosed(e);
            Log.Info("Form closed end.");
        }

        protected override void WndProc(ref Message message)
        {
            // Device-change messages raise DeviceCollectionChanged and are not passed to the base
            // procedure.
            if (message.Msg == WM_DEVICECHANGE)
            {
                Log.Info("A device is plugged or unplugged from your computer");
                CallHelper.Call(DeviceCollectionChanged, this);
                return;
            }
            try
            {
                base.WndProc(ref message);
            }
            catch (Exception e)
            {
                // Exceptions from other messages are logged and swallowed so the message loop
                // keeps running.
                Log.Error(e, "Error while process a particular Windows message");
            }
        }

        private void listenStartupNextInstancePipe()
        {
            PipeFormNotifier.Instance.AddMessageReceivedHandler(this, msg =>
            {
                // A message consumed as a log-level update goes no further.
                if (ClientLogLevelSync.TryApplyPipeMessage(msg))
                    return;

                var startMonitorIndex = ServiceLocator.GetInstance<IApplicationEnvironment>().StartMonitorIndex;
                // Index 0 accepts a message from any monitor; otherwise the indexes must match, so
                // a start index of 2 ignores a message for monitor 1.
                if (startMonitorIndex == 0 || startMonitorIndex == msg.nMonitorIndex)
                {
                    Log.Info(
                        $"Another application instance (PID={msg.SenderPid}) is starting. " +
                        $"This instance (PID={Process.GetCurrentProcess().Id}) will remain running instead");
                    CallHelper.Call(FormMaximizeRequested, this);
                }
            });
        }

        private void setConstraintsOnTemplates()
        {
            // All four edges of the background image are pinned to the root pane with offset 0, so
            // it always fills the pane.
            RootLayout.SetConstraint(Edge.Top, _desktopBackgroundImage, /*offset*/ 0, Edge.Top, _graphicPane.RootPane);
            RootLayout.SetConstraint(Edge.Bottom, _desktopBackgroundImage, /*offset*/ 0, Edge.Bottom, _graphicPane.RootPane);
            RootLayout.SetConstraint(Edge.Left, _desktopBackgroundImage, /*offset*/ 0, Edge.Left, _graphicPane.RootPane);
            RootLayout.SetConstraint(Edge.Right, _desktopBackgroundImage, /*offset*/ 0, Edge.Right, _graphicPane.RootPane);
        }

        private void setTemplatesConstraints()
        {
            // set header container constraints
            RootLayout.SetConstraint(Edge.Top, _headerContainer, /*offset*/ 0, Edge.Top, _graphicPane.RootPane);
            // The header gets no Bottom constraint, so its height is not set by these constraints.
            RootLayout.SetConstraint(Edge.Left, _headerContainer, /*offset*/ 0, Edge.Left, _graphicPane.RootPane);
            RootLayout.SetConstraint(Edge.Right, _headerContainer, /*offset*/ 0, Edge.Right, _graphicPane.RootPane);

            // set left container constraints
            RootLayout.SetConstraint(Edge.Top, _leftContainer, /*offset*/ 0, Edge.Bottom, _headerContainer);
            RootLayout.SetConstraint(Edge.Bottom, _leftContainer, /*offset*/ 0, Edge.Bottom, _graphicPane.RootPane);
            RootLayout.SetConstraint(Edge.Left, _leftContainer, /*offset*/ 0, Edge.Left, _graphicPane.RootPane);
            // The left container's right edge is tied to the right container's left edge, so the
            // two meet with no gap.
            RootLayout.SetConstraint(Edge.Right, _leftContainer, /*offset*/ 0, Edge.Left, _rightContainer);

            // set right container constraints
            RootLayout.SetConstraint(Edge.Top, _rightContainer, /*offset*/ 0, Edge.Bottom, _headerContainer);
            RootLayout.SetConstraint(Edge.Bottom, _rightContainer, /*offset*/ 0, Edge.Bottom, _graphicPane.RootPane);
            // The right container gets no Left constraint; only its right, top and bottom edges
            // are fixed here.
            RootLayout.SetConstraint(Edge.Right, _rightContainer, /*offset*/ 0, Edge.Right, _graphicPane.RootPane);
        }

        private void initTooltipProcessor()
        {
            _toolTipProcessor = _controlsFactory.CreateToolTipProcessor();
            // The initial tooltip state comes from the ShowHints UI option in configuration.
            SetToolTipAvailability(_businessProvider.MainConfigurationManager.UIOptions.ShowHints);
        }

        public void ShowForm()
        {
            Show();
        }

        public void UpdateBounds(Rectangle bounds)
        {
            // The minimum drops from the 1024x720 default, so bounds smaller than that are
            // accepted.
            MinimumSize = new Size(100, 100);
            WindowState = FormWindowState.Normal;
            // A border style of None also makes fullScreen true, which changes how pane bounds are
            // set and how OnPaint draws.
            FormBorderStyle= FormBorderStyle.None;
            Bounds = bounds;
        }

        private void initGraphicsPane(IDragDropManager dragDropManager)
        {
            Log.Debug("initGraphicsPane enter");
            // The rendering context uses hardware acceleration or not, depending on the
            // application environment setting.
            _renderingContext = RenderingContextFactory.CreateRenderingContext(ServiceLocator.GetInstance<IApplicationEnvironment>().IsHardwareAcceleration);
            _graphicPane = new GraphicPane(_controlsFactory, new RootPaneLayerDrawerFactory(), _renderingContext,
                _animationTimer, dragDropManager, _toolTipProcessor, GraphicsMode.Default);

            // The pane is sized to the current client area before its layout and children are
            // attached.
            updateGraphicPaneBounds();
            ((ILayoutableContainer)_graphicPane.RootPane).Layout = new SpringLayout();
            _desktopBackgroundImage = _controlsFactory.CreateImageBox("{4ADDB604-3A08-4893-8817-5B0ACFF5F474}");
            // The background image is added before the header and side containers, which
            // addTemplatesToRootPane adds later.
            _graphicPane.RootPane.Controls.Add(_desktopBackgroundImage);
            Controls.Add(_graphicPane);
            // The pane draws its layers on each tick of the animation timer.
            _graphicPane.Start();
            Log.Debug("initGraphicsPane exit");
        }

        private void initFormParameters(string applicationName, Icon icon)
        {
            Icon = icon;
            Text = applicationName;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Black;
            WindowState = FormWindowState.Normal;
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            // A 1024x720 minimum applies until UpdateBounds lowers it.
            MinimumSize = new Size(1024, 720);
        }

        private void initTemplates()
        {
            _headerContainer = _controlsFactory.CreateWidget("");
            _leftContainer = _controlsFactory.CreateWidget("");
            _rightContainer = _controlsFactory.CreateWidget("");
        }

        private void addTemplatesToRootPane()
        {
            _graphicPane.RootPane.Controls.Add(_headerContainer);
            _graphicPane.RootPane.Controls.Add(_leftContainer);
            _graphicPane.RootPane.Controls.Add(_rightContainer);
        }

        private IDisposable createSizeChangedObserver()
        {
            // Throttle waits for a pause in events: resizes at 0, 0.4 and 0.9 seconds yield one
            // callback about 1.9 seconds in.
            return Observable.FromEventPattern(a => ClientSizeChanged += a, r => ClientSizeChanged -= r)
                .Throttle(TimeSpan.FromSeconds(SIZE_CHANGED_THROTTLE_SECONDS))
                .ObserveOnMain()
                .Subscribe(_ => clientSizeChanged());
        }

        private void clientSizeChanged()
        {
            double scale;
            // Returns early if the subject was already disposed, for example when a throttled
            // event arrives after Dispose, if the scaling cannot be read, or if it equals the
            // current value; subscribers therefore see only changes.
            if (ScreenScale.IsDisposed
                || !DpiUtility.TryGetScreenScaling(Handle, out scale)
                || ScreenScale.Value == scale)
            {
                return;
            }
            ScreenScale.OnNext(scale);
        }

        /// <summary>
        /// Derived from the border style, so any code that sets the border to None is treated as
        /// full screen.
        /// </summary>
        private bool fullScreen => FormBorderStyle == FormBorderStyle.None;

        #region ## event handlers ##

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The pane is resized on every size change, while BoundsChanged fires only during a
            // user-driven move or resize.
            updateGraphicPaneBounds();
            // Notify moving by user
            if (_movingByUser)
                CallHelper.Call(BoundsChanged, this);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Notify moving by user, bounds can be changes simultaneously with location
            if (_movingByUser)
                CallHelper.Call(BoundsChanged, this);
        }

        protected override void OnResizeBegin(EventArgs e)
        {
            base.OnResizeBegin(e);
            // WinForms raises ResizeBegin when the user starts moving or resizing the window, so
            // the flag covers drags as well as resizes.
            _movingByUser = true;
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            _movingByUser = false;
        }

        private void updateGraphicPaneBounds()
        {
            // WndProc in the base class calls into OnSizeChanged before the controls do all the work to initialize themselves.
            _graphicPane?.SetBounds(ClientRectangle, fullScreen);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draw a line along the bottom edge of the window if it is fullscreen.
            if (fullScreen)
            {
                // For a 1280x800 client area, the line runs from (0, 799) to (1279, 799), the last
                // row of pixels.
                e.Graphics.DrawLine(Pens.Black,
                    new PointF(0, ClientSize.Height - 1),
                    new PointF(ClientSize.Width - 1, ClientSize.Height - 1));
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do not clear background
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toolTipProcessor?.Dispose();
                // _cleanup disposes ScreenScale and the size-changed subscription together.
                _cleanup.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region explicit interface implementation

        event FormClosedEventHandler IMonitorForm.FormClosed
        {
            // The interface event adds and removes handlers directly on the form's own FormClosed
            // event.
            add => FormClosed += value;
            remove => FormClosed -= value;
        }

        void IMonitorForm.Activate() => Activate();

        void IForm.Close() => Close();

        void IForm.Hide() => Hide();

        #endregion
    }
}
