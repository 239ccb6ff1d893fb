/*
 * Draws a collapsible rule panel. A header button shows the caption in text slot 0 and a status
 * line in slot 1, and clicking it toggles Expanded, which shows or hides the property views and
 * the add button. Create builds a box layout with the header followed by the add button, and it
 * inserts the remove button into Controls. PerformLayout then pins the remove button inside the
 * header's right edge. Pressing on the header and moving more than 20 pixels while IsMovable
 * starts a drag, and the expanded state is kept across the synthetic mouse-up.
 */
#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using Layouts = DRAREREX.Framework.UI.Layouts;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class RuleView : ViewWithProperties
    {
        #region Private fields

        /// <summary>
        /// Starts true, so newly inserted property views are visible until the header is clicked.
        /// </summary>
        private bool _expanded = true;
        /// <summary>
        /// Its size also decides where the remove button goes, through RemoveButtonBounds.
        /// </summary>
        protected readonly Button HeaderButton = new Button("Button.Color.grayBTN");
        /// <summary>
        /// Recorded on mouse-down so that mouse-move can measure the drag distance. _down is
        /// cleared on mouse-up.
        /// </summary>
        private Point _mouseDownPoint;
        private bool _down;
        private readonly BoxLayout _boxLayout = new BoxLayout();

        #endregion

        #region Constructor

        public RuleView() : base()
        {
        }

        #endregion

        #region Protected methods

        protected override void Create()
        {
            HeaderButton.Padding = new Padding(5, 5, 20, 5);
            HeaderButton.SetBackgroundImage(HeaderImage);

            if (!string.IsNullOrEmpty(HeaderIcon))
            {
                HeaderButton.SetIcon(HeaderIcon, Alignment.LEFT);
            }

            HeaderButton.Click += onExpand;

            // Text slot 0 holds the caption in the header font. Slot 1, used by Status, uses the
            // small font.
            HeaderButton.SetTextStyle(new TextStyle(new FontParams(Styles.Fonts.THEME_HEADER, Color.White), Alignment.LEFT_TOP), 0);
            HeaderButton.SetTextStyle(new TextStyle(new FontParams(Styles.Fonts.THEME_SMALL, Color.White), new Alignment(StringAlignment.Near, StringAlignment.Far)), 1);

            HeaderButton.MouseDown += onHeaderMouseDown;
            HeaderButton.MouseUp += onHeaderMouseUp;
            HeaderButton.MouseMove += onHeaderMouseMove;

            // Looked up from the concrete runtime type, so each subclass can show its own header
            // text.
            Caption = GetCaption(GetType());

            _boxLayout.Items.Add(HeaderButton);
            _boxLayout.Items.Add(CreateAddButton());
            // AddPropertyButton is assigned inside CreateAddButton, so its margin can only be set
            // after that call.
            AddPropertyButton.Margin = new Padding(0, 0, PropertiesRightMargin, 0);
            Layout = _boxLayout;
            // The remove button goes into Controls at index 1 instead of into the box layout. The
            // layout therefore does not place it, and PerformLayout sets its bounds.
            Controls.InsertAt(1, CreateRemoveButton());
            AutoSize = true;
        }

        protected virtual int PropertiesRightMargin => 14;

        protected override Button CreateAddButton()
        {
            AddPropertyButton = new Button("Rules.RuleBottom");
            AddPropertyButton.SetIcon("Rules.AddParameter");

            return AddPropertyButton;
        }

        private void onHeaderMouseDown(object sender, ChainedMouseEventArgs e)
        {
            _mouseDownPoint = e.Location;
            _down = true;
        }

        private void onHeaderMouseUp(object sender, ChainedMouseEventArgs e)
        {
            _down = false;
        }

        private void onHeaderMouseMove(object sender, ChainedMouseEventArgs e)
        {
            if (_down && IsMovable)
            {
                // The distance is the sum of the horizontal and vertical offsets. For example, a
                // press at (10,10) followed by a move to (25,16) gives 15+6=21, which is over 20,
                // so the drag starts.
                if (Math.Abs(e.Location.X - _mouseDownPoint.X) + Math.Abs(e.Location.Y - _mouseDownPoint.Y) > 20)
                {
                    // The synthetic mouse-up could fire the header Click that toggles Expanded
                    // through onExpand, so the state is saved here and restored right after.
                    var expanded = Expanded;
                    HeaderButton.ProcessMouseUp(new ChainedMouseEventArgs(e));
                    Expanded = expanded;
                    new DragWidget(HeaderButton, _mouseDownPoint);
                }
            }
        }

        protected override Button CreateRemoveButton()
        {
            RemoveButton = new Button("Rules.RemoveItem");
            return RemoveButton;
        }

        private string Caption
        {
            get => HeaderButton.Text;
            set => HeaderButton.Text = value;
        }

        protected string Status
        {
            get => HeaderButton.GetText(1);
            set => HeaderButton.SetText(value, 1);
        }

        protected override void OnInsertPropertyView(ViewWithProperties view, int index)
        {
            view.Margin = new Padding(0, 0, PropertiesRightMargin, 0);
            base.OnInsertPropertyView(view, index);
            // Runs after the base insert, so a view added while the rule is collapsed is hidden at
            // once.
            view.IsVisible = _expanded;
        }

        /// <summary>
        /// Property views go into the same box layout as the header and the add button.
        /// </summary>
        protected override Layouts.Layout PropertiesLayout => Layout as Layouts.Layout;

        #endregion

        #region Protected methods

        protected override void PerformLayout()
        {
            base.PerformLayout();

            // Runs after the base layout, so the header's final size is known when the remove
            // button is placed.
            RemoveButton.BoundsF = RemoveButtonBounds;
        }

        #endregion

        #region Protected properties

        protected virtual RectangleF RemoveButtonBounds
        {
            get
            {
                // Centres the button vertically and uses the same gap on the right. For example,
                // with a header of 200x40 and a 20x20 button, dy is 10 and the button lands at
                // x=170, y=10.
                var dy = (HeaderButton.Height - RemoveButton.Height) / 2;

                return new RectangleF(
                    HeaderButton.Width - dy - RemoveButton.Width,
                    dy,
                    RemoveButton.Width,
                    RemoveButton.Height
                );
            }
        }

        protected virtual string HeaderImage => "Rules.LineIntersection";

        protected virtual string HeaderIcon => null;

        #endregion

        #region Event handler

        private void onExpand(object sender, EventArgs e) => Expanded = !Expanded;

        public bool Expanded
        {
            get => _expanded;
            set
            {
                // Assigning the current value does nothing, so restoring an unchanged state after
                // a drag does no work.
                if (value != _expanded)
                {
                    _expanded = value;
                    // Every property control follows the new state, and then the controls and the
                    // layout are refreshed.
                    PropertyControls().ForEach(control => control.IsVisible = _expanded);
                    UpdateControls();
                    InvalidateLayout();
                }
            }
        }

        #endregion

        #region Additional method for some types rules view

        /// <summary>
        /// A collapsed rule never shows the add button, whatever the base reports.
        /// </summary>
        protected override bool AddButtonVisible => base.AddButtonVisible && _expanded;

        #endregion

        #region Bots support

        /// <summary>
        /// Adds the caption, the status and the expanded state to the base help text.
        /// </summary>
        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue(nameof(Caption), Caption);
                helpText.AddValue(nameof(Status), Status);
                helpText.AddValue(nameof(Expanded), Expanded);
                return helpText;
            }
        }

        public override string UIAName => Caption;

        #endregion
    }
}
