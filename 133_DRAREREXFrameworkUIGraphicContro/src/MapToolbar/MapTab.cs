/*
 * Represents one map as a tab button. The tab shows a delete button in edit mode and a status
 * image when the editing status is not Unchanged. Both are child controls created hidden in the
 * constructor. Whenever IsEditMode or EditingStatus changes, the code re-sets their SpringLayout
 * constraints around TextLabel, invalidates the layout, and adds their widths to the preferred
 * size. A text editor, if given, is registered in the constructor and unregistered in Dispose. A
 * click on the delete button raises MapDeletionRequested, and mouse moves over it are forwarded to
 * the tab.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.MapToolbar
{
    /// <summary>
    /// Represents an Extended MapTab control
    /// </summary>
    public class MapTab : CompositeBackgroundButton, IMapTab, IButtonWithEditableText
    {
        #region Events
        /// <summary>
        /// Occurs when MapDeletionRequest was called.
        /// </summary>
        public event EventHandler MapDeletionRequested;
        #endregion Events

        #region Properties
        /// <summary>
        /// Gets the MapId
        /// </summary>
        /// <value>The MapId</value>
        public Guid MapId { get; }

        /// <summary>
        /// Selection is stored as the pressed bit of State, while the getter reads IsChecked.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return IsChecked;
            }
            set
            {
                // Because the getter reads IsChecked, the early return compares the requested
                // value against IsChecked rather than against the pressed bit itself.
                if (IsSelected == value)
                {
                    return;
                }

                if (value)
                {
                    // OR-ing and AND-NOT-ing touch only the pressed bit and leave the other state
                    // bits, such as hover, as they were.
                    State |= ButtonState.PressedBit;
                }
                else
                {
                    State &= ~ButtonState.PressedBit;
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="MapTab"/> is in edit mode.
        /// If <c>true</c> a delete button is visible and can be clicked to rise <see cref="MapDeletionRequested"/> event.
        /// </summary>
        /// <value>The value whether the <see cref="MapTab"/> is in edit mode.</value>
        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                if (_isEditMode == value)
                {
                    return;
                }

                _isEditMode = value;

                // The delete button is visible exactly while edit mode is on.
                _deleteButton.IsVisible = _isEditMode;

                // TextLabel's right edge is anchored either to the delete button or to the tab's
                // own right edge, so it must be re-anchored whenever the mode flips.
                setDeleteButtonConstraints((SpringLayout)Layout);
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Text can be edited only on a tab that is both selected and in edit mode.
        /// </summary>
        public bool CanEditText => IsSelected && IsEditMode;

        public EditingStatus EditingStatus
        {
            get
            {
                return _editingStatus;
            }
            set
            {
                // There is no equality check here, so assigning the same status again still
                // re-picks the image and rebuilds the constraints.
                setEditingStatus(value);
            }
        }

        public string ErrorStatusImage { get; set; }

        public string ModifiedStatusImage { get; set; }

        #endregion Properties

        #region Fields
        /// <summary>
        /// Constant of the delete button's skin id.
        /// </summary>
        public const string DELETE_BUTTON_SKIN_ID = "{5E193639-8487-4FE2-982A-128173009570}";

        private IButtonTextEditor _textEditor;
        private bool _isEditMode;
        private ISimpleButton _deleteButton;
        private readonly IGraphicControlsFactory _controlsFactory;
        private IImageBox _editStatusImageBox;
        private EditingStatus _editingStatus;
        #endregion Fields

        /// <summary>
        /// Initializes a new <see cref="MapTab"/>.
        /// </summary>
        /// <param name="skinId">The skins id.</param>
        /// <param name="mapId">The maps id.</param>
        /// <param name="mapName">The maps name.</param>
        /// <param name="renderer">The image button renderer.</param>
        /// <param name="textEditor">The text editor.</param>
        public MapTab(string skinId, Guid mapId, string mapName, IImageButtonRenderer renderer, IGraphicControlsFactory factory, IButtonTextEditor textEditor) 
            :base(skinId, factory, renderer)
        {
            // The kept factory is used by createDeleteButton and createEditStatusImageBox, so it
            // must be assigned before those calls below.
            _controlsFactory = Guard.ArgumentNotNull(factory, nameof(factory));

            MapId = mapId;
            Text = mapName;

            _textEditor = textEditor;
            // The text editor is optional; when it is null nothing is registered, and Dispose
            // checks for null as well.
            _textEditor?.Register(this);

            createDeleteButton();
            createEditStatusImageBox();

            AllowDrop = true;
        }

        /// <summary>
        /// Sets constraints of the given text editor to display in correct position.
        /// </summary>
        /// <param name="editor">The text editor we want to setup constraints for.</param>
        public void SetTextEditorConstraints(IWinFormsControlAdapter<ITextEditorControl> editor)
        {
            var layout = (SpringLayout)Layout;

            // The editor's existing constraints are dropped first, then rebuilt from the current
            // edit mode and status.
            layout.RemoveLayoutControl(editor);
            if (IsEditMode)
            {
                // In edit mode the editor ends Padding.Right short of the delete button's left
                // edge; otherwise it runs to the tab's right edge.
                layout.SetConstraint(Edge.Right, editor, -Padding.Right, Edge.Left, _deleteButton);
            }
            else
            {
                layout.SetConstraint(Edge.Right, editor, 0, Edge.Right, this);
            }

            if (EditingStatus != EditingStatus.Unchanged)
            {
                // When a status image is shown, the editor starts Padding.Left after it instead of
                // at the tab's left edge.
                layout.SetConstraint(Edge.Left, editor, Padding.Left, Edge.Right, _editStatusImageBox);
            }
            else
            {
                layout.SetConstraint(Edge.Left, editor, Padding.Left, Edge.Left, this);
            }

            layout.SetConstraint(Edge.Top, editor, Padding.Top, Edge.Top, this);
            layout.SetConstraint(Edge.Bottom, editor, Padding.Bottom, Edge.Bottom, this);
        }

        /// <summary>
        /// Hides the tab's label.
        /// </summary>
        public void HideLabel()
        {
            TextLabel.IsVisible = false;
        }
 
        /// <summary>
        /// Shows the tab's label.
        /// </summary>
        public void ShowLabel()
        {
            TextLabel.IsVisible = true;
        }

        /// <summary>
        /// Disposes of the <see cref="MapTab"/>.
        /// </summary>
        public override void Dispose()
        {
            // A second Dispose call returns here without doing anything.
            if (IsDisposed)
            {
                return;
            }

            if (_textEditor != null)
            {
                // The editor is unregistered and the field cleared before base disposal.
                _textEditor.Unregister(this);
                _textEditor = null;
            }

            base.Dispose();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // Example: text needing 60x16 plus a text margin of 8x4 gives 68x20. A 16x16 status
            // image makes it 84x20, a 12x12 delete button makes it 96x20, and padding of 4x2 makes
            // it 100x22.
            var result = TextLabel.GetRequiredSize(Text);
            result += SimpleButtonStyle.TextMargin.Size; // margin between text and control's borders

            if (EditingStatus != EditingStatus.Unchanged)
            {
                addControlPreferredSize(ref result, _editStatusImageBox.PreferredSize);
            }

            if (IsEditMode)
            {
                addControlPreferredSize(ref result, _deleteButton.PreferredSize);
            }

            // add tab padding
            result += Padding.Size;

            if (CompositeBackgroundImage != null)
            {
                // The size is then combined with the background image's minimum size before
                // ApplySizeConstraints.
                result = LayoutUtils.UnionSizes(result, CompositeBackgroundImage.MinimumSize);
            }

            return ApplySizeConstraints(result);
        }

        protected override void SetConstraintsOnControl()
        {
            // The label and child constraints below are set after the base ones, so their
            // TextLabel edges are the last ones set.
            base.SetConstraintsOnControl();

            var layout = (SpringLayout)Layout;

            setDeleteButtonConstraints(layout);
            setEditStatusImageBoxConstraints(layout);
        }

        protected override void OnSkinApplied()
        {
            // Whenever a skin is applied, the status image is re-picked from the current status.
            setImageForEditStatusImageBox();
            base.OnSkinApplied();
        }

        /// <summary>
        /// OnButtonStateChanged method
        /// </summary>
        protected override void OnButtonStateChanged()
        {
            base.OnButtonStateChanged();
            if (IsHovered)
            {
                // The delete button carries the pressed bit exactly while the tab is hovered.
                _deleteButton.State |= ButtonState.PressedBit;
            }
            else
            {
                _deleteButton.State &= ~ButtonState.PressedBit;
            }
        }

        private void setDeleteButtonConstraints(SpringLayout layout)
        {
            if (IsEditMode)
            {
                layout.SetConstraint(Edge.VerticalCenter, _deleteButton, 0, Edge.VerticalCenter, this);
                layout.SetConstraint(Edge.Right, _deleteButton, 0, Edge.Right, this);
                // The label ends TextMargin.Right before the delete button, which sits vertically
                // centred at the tab's right edge.
                layout.SetConstraint(Edge.Right, TextLabel, -SimpleButtonStyle.TextMargin.Right, Edge.Left, _deleteButton);
            }
            else
            {
                // Outside edit mode the delete button leaves the layout and the label extends to
                // the tab's right edge.
                layout.RemoveLayoutControl(_deleteButton);
                layout.SetConstraint(Edge.Right, TextLabel, 0, Edge.Right, this);
            }
        }

        private void setEditStatusImageBoxConstraints(SpringLayout layout)
        {
            if (EditingStatus == EditingStatus.Unchanged)
            {
                // With no status to show, the image box leaves the layout and the label starts
                // TextMargin.Left from the tab's left edge.
                layout.RemoveLayoutControl(_editStatusImageBox);
                layout.SetConstraint(Edge.Left, TextLabel, SimpleButtonStyle.TextMargin.Left, Edge.Left, this);
            }
            else
            {
                layout.SetConstraint(Edge.VerticalCenter, _editStatusImageBox, 0, Edge.VerticalCenter, this);
                layout.SetConstraint(Edge.Left, _editStatusImageBox, 0, Edge.Left, this);
                // Otherwise the image box sits vertically centred at the tab's left edge, and the
                // label starts TextMargin.Left after it.
                layout.SetConstraint(Edge.Left, TextLabel, SimpleButtonStyle.TextMargin.Left, Edge.Right, _editStatusImageBox);
            }
        }

        private void createDeleteButton()
        {
            // The button uses the fixed skin id constant and starts hidden; IsEditMode shows it.
            _deleteButton = _controlsFactory.CreateSimpleButton(DELETE_BUTTON_SKIN_ID);
            _deleteButton.IsVisible = false;
            _deleteButton.Click += deleteButton_Click;
            // Move and leave events are forwarded to the tab so the tab's hover handling still
            // runs while the pointer is over the button.
            _deleteButton.MouseMove += deleteButton_MouseMove;
            _deleteButton.MouseLeave += deleteButton_MouseLeave;
            _deleteButton.ToolTipInfo.Title = StringResources.MapSelectorView_Tab_DeleteButton_ToolTipTitle;
            Controls.Add(_deleteButton);
        }

        private void setEditingStatus(EditingStatus editingStatus)
        {
            _editingStatus = editingStatus;
            // The image is set before the box is shown and laid out, so a newly visible box
            // already has the image for its status.
            setImageForEditStatusImageBox();

            // show the controls
            _editStatusImageBox.IsVisible = editingStatus != EditingStatus.Unchanged;

            setEditStatusImageBoxConstraints((SpringLayout)Layout);

            InvalidateLayout();
        }

        private void setImageForEditStatusImageBox()
        {
            // Changed maps to ModifiedStatusImage, Invalid to ErrorStatusImage, and any other
            // status clears the image.
            if (_editingStatus == EditingStatus.Changed)
            {
                _editStatusImageBox.Image = ModifiedStatusImage;
            }
            else if (_editingStatus == EditingStatus.Invalid)
            {
                _editStatusImageBox.Image = ErrorStatusImage;
            }
            else
            {
                _editStatusImageBox.Image = null;
            }
        }

        #region Event Handlers
        private void deleteButton_MouseMove(object sender, MouseEventArgs e)
        {
            var newLocation = e.Location;
            // The point is shifted by the button's location and its left/top padding. Example:
            // (3,4) on a button at (80,6) with padding 2 and 1 becomes (85,11).
            newLocation.X += _deleteButton.Location.X + _deleteButton.Padding.Left;
            newLocation.Y += _deleteButton.Location.Y + _deleteButton.Padding.Top;
            // The shifted point is fed to the tab's own mouse-move processing, so the move counts
            // as a move over the tab.
            ProcessMouseMove(new ChainedMouseEventArgs(e.Button, e.Clicks, newLocation.X, newLocation.Y, e.Delta));
        }

        private void deleteButton_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the delete button is processed as leaving the tab.
            ProcessMouseLeave();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            // The tab itself is passed as the sender.
            CallHelper.Call(MapDeletionRequested, this);
        }
        #endregion

        private void createEditStatusImageBox()
        {
            // The image box is created with an empty skin id; its image comes from
            // setImageForEditStatusImageBox instead.
            _editStatusImageBox = _controlsFactory.CreateImageBox(string.Empty);
            _editStatusImageBox.IsVisible = false;
            // With stretched layout and AutoSize on, the box's preferred size feeds
            // GetPreferredSize.
            _editStatusImageBox.ImageLayout = ImageLayoutType.Stretched;
            _editStatusImageBox.AutoSize = true;
            _editStatusImageBox.ToolTipInfo.Title = StringResources.MapSelectorView_Tab_EditStatus_ToolTipTitle;
            Controls.Add(_editStatusImageBox);
        }

        private void addControlPreferredSize(ref Size calculatedSize, Size controlPreferredSize)
        {
            // Widths add and the taller height wins. Example: (68,20) plus (16,16) gives (84,20).
            calculatedSize = new Size(calculatedSize.Width + controlPreferredSize.Width, Math.Max(calculatedSize.Height, controlPreferredSize.Height));
        }
    }
}
