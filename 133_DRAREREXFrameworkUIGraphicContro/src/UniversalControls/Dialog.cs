using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Dialog look shared by drawn popups and panels: the theme's dialog background and the
    /// paddings of the dialogs' content (outer margin as BaseDialog's content panel, 5px between
    /// items).
    /// </summary>
    public partial class Dialog : UniversalWidget, IDialog
    {
        public static readonly Padding FullPadding = new Padding(10, 5, 10, 10);

        public static readonly Padding InnerPadding = new Padding(5);

        public static IWidgetImage CreateBackgroundImage()
            => new WidgetResourceImage(WidgetImageResourceManager.ImageNames.DIALOG_DIALOG, true);

        /// <summary>
        /// The dialog's content area, made by Create; derived dialogs set its layout (written from its callers,
        /// VirtualObjectDialog and CounterInfoDialog).
        /// </summary>
        protected UniversalWidget ContentPanel { get; private set; }

        readonly Button _okButton = new Button { Text = StringResources.Global_Ok, FixedSize = new Size(80, 0) };
        readonly Button _cancelButton = new Button { Text = StringResources.Global_Cancel, FixedSize = new Size(80, 0) };

        public Dialog()
        {
            Create();
        }

        public string Caption { get; set; }

        /// <summary>
        /// OK once the OK button closed the dialog, Cancel once the Cancel button did, else None.
        /// </summary>
        public DialogResult DialogResult { get; private set; }

        public event EventHandler Closed;

        /// <summary>
        /// Builds the dialog: its background, the content panel inside the outer margin and the OK and Cancel
        /// buttons below it. Overrides build their content after calling this; it runs in the constructor, so
        /// their fields must be set inline.
        /// </summary>
        protected virtual void Create()
        {
            BackgroundImage = CreateBackgroundImage();
            ContentPanel = new UniversalWidget();
            var buttons = BoxLayout.Horizontal;
            buttons.Items.Add(_okButton);
            buttons.Items.Add(_cancelButton);
            buttons.Padding = InnerPadding;
            var layout = BoxLayout.Vertical;
            layout.Items.Add(ContentPanel);
            layout.Items.Add(buttons);
            layout.Margin = FullPadding;
            Layout = layout;
            _okButton.Click += (sender, e) => close(DialogResult.OK);
            _cancelButton.Click += (sender, e) => close(DialogResult.Cancel);
        }

        /// <summary>
        /// Shows the dialog; onClosed learns whether it was closed with OK (written from its caller,
        /// EditableMapViewController).
        /// </summary>
        public void Show(IMouseSupport owner, Action<bool> onClosed)
        {
            Closed += (sender, e) => onClosed(DialogResult == DialogResult.OK);
            Show(owner);
        }

        /// <summary>
        /// Shows the dialog at its least size in the middle of the owner's window.
        /// </summary>
        public void Show(IMouseSupport owner)
        {
            var root = owner.SearchRootPane();
            if (root != null)
            {
                Size = MinimumSize;
                Location = new Point((root.ClientSize.Width - Width) / 2, (root.ClientSize.Height - Height) / 2);
                root.ShowDialog(this);
            }
        }

        /// <summary>
        /// The root pane takes the dialog away when Closed is raised.
        /// </summary>
        public void Close()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }

        void close(DialogResult result)
        {
            OnResult(result == DialogResult.OK);
        }
    }
}
