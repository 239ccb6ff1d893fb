/*
 * Shows a caption taken from a hotkey command, a labelled text box and a hidden loading label, and
 * on OK raises an event, then awaits an optional async callback before handing over to the base
 * apply logic. Global hotkeys from the input manager are routed here: Select acts as OK and Cancel
 * closes. Show pushes a focus request through a 30 ms Rx sample onto the main thread, which
 * focuses the text box with the caret at the end. Close cancels any pending wait, and Dispose
 * unhooks the global handler and disposes the token source and subscriptions.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.Joystick;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using System.Drawing;
using DRAREREX.Framework.Utility.DependencyInjector;
using UnitType = System.Reactive.Unit;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using DRAREREX.Framework.Utility;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    public class HotKeyCommandDialog : BaseContextDialog,
        IHotKeyCommandDialog
    {
        public const string SKIN_ID = "{510AA2A7-8CB0-4B21-8344-94DCB03E1425}";
        /// <summary>
        /// Added to the measured caption width in GetPreferredSize so the caption has room beside
        /// it.
        /// </summary>
        private const int WIDTH_PADDING = 70;

        private readonly UniversalControls.TextBox _notes = new UniversalControls.TextBox(true, true);
        private readonly UniversalControls.Label _labelNotes = new UniversalControls.Label();
        private readonly UniversalControls.Label _labelLoad = new UniversalControls.Label();

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        /// <summary>
        /// Bursts of requests within one 30 ms window collapse into a single focus call.
        /// </summary>
        private readonly Subject<UnitType> _focusRequested = new Subject<UnitType>();

        private CancellationTokenSource _cts;
        /// <summary>
        /// Set in Show and cleared in Close, and read only by the Select hotkey case.
        /// </summary>
        private bool _isShown;

        public HotKeyCommandDialog(
            string skinId,
            IUIControlsFactory factory,
            IGraphicControlRenderer renderer,
            IHotKeyCommand command)
            : base(skinId, factory, renderer)
        {
            Command = command;
            Caption = command.LocalizedName;
            // The handler is attached here and detached only in Dispose, so it outlives Close.
            subscribeToEvents();

            // Sample passes on the latest request at the end of each 30 ms window that had one,
            // and ObserveOnMain moves focusOnNotes onto the main thread; a Show call therefore
            // focuses the box up to 30 ms later.
            _cleanup.Add(_focusRequested
                .Sample(TimeSpan.FromMilliseconds(30))
                .ObserveOnMain()
                .Subscribe(_ =>
                {
                    focusOnNotes();
                }));
        }

        public string Number
        {
            get => _notes.Text;
            // A null value is stored as an empty string, so Text.Length in focusOnNotes does not
            // meet a null assigned through this property.
            set => _notes.Text = value ?? string.Empty;
        }

        public string LabelText
        {
            get => _labelNotes.Text;
            set => _labelNotes.Text = value;
        }

        public event EventHandler OkButtonClicked;

        public Func<CancellationToken, Task> WaitForAsyncCompletion { get; set; }

        public IHotKeyCommand Command { get; }

        protected override void InitControls()
        {
            base.InitControls();
            UpdateConstraint();

            _notes.SetImage("TextBox.LargeBox");
            _notes.SetFontParams(Fonts.LARGE_TEXTBOX_TEXT, TextFormatFlags.Default);
            ApplyButton.Text = StringResources.Global_Ok;
            _labelLoad.Text = StringResources.Global_Loading;

            ContentPanel.Controls.Add(_notes);
            ContentPanel.Controls.Add(_labelNotes);
            ContentPanel.Controls.Add(_labelLoad);

            // Stays hidden until handleApplyButtonClickAsync starts a wait.
            _labelLoad.IsVisible = false;
        }

        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            base.Show(rootPane, alignment, location);
            _isShown = true;
            _focusRequested.OnNext(UnitType.Default);
        }

        /// <summary>
        /// Builds a vertical chain: the label sits 5 below the panel top, the text box 5 below the
        /// label and stretched to both panel edges, and the loading label 5 below the text box; the
        /// buttons are then placed relative to the loading label.
        /// </summary>
        protected override void UpdateConstraint()
        {
            ContentPanelLayout.SetConstraint(
                Edge.Top, _labelNotes, 5, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(
                Edge.Left, _labelNotes, 0, Edge.Left, ContentPanel);
            
            ContentPanelLayout.SetConstraint(
                Edge.Top, _notes, 5, Edge.Bottom, _labelNotes);
            ContentPanelLayout.SetConstraint(
                Edge.Left, _notes, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(
                Edge.Right, _notes, 0, Edge.Right, ContentPanel);
            
            ContentPanelLayout.SetConstraint(
                Edge.Top, _labelLoad, 5, Edge.Bottom, _notes);
            ContentPanelLayout.SetConstraint(
                Edge.Left, _labelLoad, 0, Edge.Left, ContentPanel);
            
            SetButtonsConstraint(_labelLoad);
        }

        /// <summary>
        /// Being async void, every failure must be caught here; a cancelled wait ends in the empty
        /// catch, so base.ApplyButtonClicked is skipped. OkButtonClicked fires before the controls
        /// are disabled.
        /// </summary>
        protected override async void ApplyButtonClicked()
        {
            try
            {
                OkButtonClicked?.Invoke(this, EventArgs.Empty);
                await handleApplyButtonClickAsync();
                // Reached only once the wait finishes without throwing, or at once when no
                // callback is set.
                base.ApplyButtonClicked();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task handleApplyButtonClickAsync()
        {
            // With no callback set, nothing is disabled and the method returns at once.
            if (WaitForAsyncCompletion != null)
            {
                ApplyButton.IsEnabled = false;
                _notes.IsEnabled = false;
                _labelLoad.IsVisible = true;

                _notes.ReleaseFocus();

                // Each press creates a fresh source, replacing the earlier one without disposing
                // it; OK stays disabled while the wait runs, so Close cancels this one.
                _cts = new CancellationTokenSource();

                // If Close cancels the token and the callback honours it, the resulting
                // OperationCanceledException propagates to ApplyButtonClicked.
                await WaitForAsyncCompletion(_cts.Token);
            }
        }

        public override void Close()
        {
            // Cancels the token of the most recent wait; the source is only disposed in Dispose.
            _cts?.Cancel();
            _isShown = false;
            base.Close();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            Size prefered = base.GetPreferredSize(proposedSize);
            Size textsize = TextureManager.MeasureText(Caption, Fonts.THEME_SUB_HEADER, TextFormatFlags.Default);
            // Example: base width 250 and caption width 200 give Max(250, 200 + 70) = 270, while
            // height stays the base value.
            return new Size(Math.Max(prefered.Width, textsize.Width + WIDTH_PADDING), prefered.Height);
        }

        /// <summary>
        /// Left with no body, so nothing runs here when a visibility update is requested.
        /// </summary>
        protected override void UpdateControlsVisibility()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            // Looks up the input manager again, so the handler is only detached if the service
            // locator still returns one.
            unsubscribeFromEvents();
            _cts?.Dispose();
            _cleanup.Dispose();
        }

        private void focusOnNotes()
        {
            // The focus callback is delivered later on the main thread, so it can arrive after
            // Dispose and must return early.
            if (IsDisposed)
            {
                return;
            }
            _notes.RequestFocus();
            // Places the caret after the last character; with text "123" it is set to 3.
            _notes.CaretPos = _notes.Text.Length;
        }

        private void subscribeToEvents()
        {
            var inputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            // When no input manager is registered, the dialog receives no hotkeys at all.
            if (inputManager != null)
            {
                inputManager.CommandExecuteRequest += hotKeysInputManagerOnCommandExecuteRequest;
            }
        }

        private void unsubscribeFromEvents()
        {
            var inputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (inputManager != null)
            {
                inputManager.CommandExecuteRequest -= hotKeysInputManagerOnCommandExecuteRequest;
            }
        }

        /// <summary>
        /// This handler receives commands for the whole application while the dialog exists,
        /// including when it is hidden. Select behaves like OK while the dialog is shown and OK is
        /// enabled, and Cancel closes it; other commands are ignored.
        /// </summary>
        private void hotKeysInputManagerOnCommandExecuteRequest(object sender, HotKeyCommandEventArgs e)
        {
            var command = e.Command;
            switch (command)
            {
                case SelectGlobal _ when _isShown && ApplyButton.IsEnabled:
                    ApplyButtonClicked();
                    break;
                case CancelGlobal _:
                    Close();
                    break;
            }
        }
    }
}
