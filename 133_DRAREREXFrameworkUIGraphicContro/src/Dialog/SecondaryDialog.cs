/*
 * Abstract dialog docked beside an owner widget inside the owner's parent container. Show adds it
 * to that container, ties it to the owner through the container's SpringLayout, sizes it from its
 * content and focuses it. Close reverses these steps and raises OnClosed. Subclasses extend
 * UpdateConstraint for their own layout and build labels through the skinned label helpers.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    /// <summary>
    /// Dialog attached to the left of its owner widget, top-aligned, in the owner's parent
    /// container.
    /// </summary>
    public abstract class SecondaryDialog : BaseDialog, ISecondaryDialog
    {
        /// <summary>
        /// Skin ids for the close button, plain labels and category labels.
        /// </summary>
        public const string CLOSE_BUTTON_SKIN_ID = "{DEDCEB1F-8B9A-4CC3-9422-7282E2B476F5}";
        public const string OPEN_BUTTON_SKIN_ID = "{4D40C29C-826B-4DA4-B18A-694410341119}";
        public const string LABEL_SKIN_ID = "{247B6C2D-D7BF-462E-936A-EAF7E89672D8}";
        public const string CATEGORY_LABEL_SKIN_ID = "{A837C0C1-9058-4FE7-8800-7F7A7A90F046}";
        protected const int CATEGORY_VERTICAL_MARGIN = 8;

        protected SecondaryDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) 
            : base(skinId, factory, renderer)
        {
        }

        public event DataEventHandler<Point> CaptionMouseMove;

        protected override string CloseButtonSkinId => CLOSE_BUTTON_SKIN_ID;

        protected override Size GetPreferredSize(Size proposedSize)
        {
            Size contentSize = ContentPanelLayout.GetPreferredLayoutSize(ContentPanel) + ContentPanel.Padding.Size;
            Size headerSize = CaptionBar.Size;
            // Width never falls below MinimumSize.Width: with a minimum of 300 and content 250
            // wide, the result is 300.
            return new Size(Math.Max(MinimumSize.Width, contentSize.Width), contentSize.Height + headerSize.Height);
        }

        protected virtual void UpdateConstraint()
        {
            // Clears earlier content constraints; overriding methods add their own.
            ContentPanelLayout.DiscardConstraints();
        }

        public virtual void Show(IWidget owner)
        {
            // Uses the owner's layer so the dialog is drawn at the same level.
            Layer = owner.Layer;

            IWidget container = owner.Parent;
            container.Controls.Add(this);
            container.Controls.BringToFront(this);

            // The owner's parent must be an ILayoutableContainer whose layout is a SpringLayout.
            SpringLayout layout = ((ILayoutableContainer)container).Layout.As<SpringLayout>();
            // Right edge of the dialog is pinned to the owner's left edge with zero gap.
            layout.SetConstraint(Edge.Right, this, 0, Edge.Left, owner);
            layout.SetConstraint(Edge.Top, this, 0, Edge.Top, owner);
            // Constraints are set before the size is taken from PreferredSize.
            UpdateConstraint();

            Size = PreferredSize;
            ValidateLayout();
            IsVisible = true;
            RequestFocus();
        }

        public override void Close()
        {
            // A dialog that is not shown, or is already closed, has no parent, so Close does
            // nothing.
            if (Parent == null)
            {
                return;
            }
            IsVisible = false;
            SpringLayout containerLayout = ((ILayoutableContainer)Parent).Layout.As<SpringLayout>();
            // Null-conditional, so a container with another layout still has the dialog removed.
            containerLayout?.RemoveLayoutControl(this);
            Parent.Controls.Remove(this);
            OnClosed(EventArgs.Empty);
        }

        protected override void OnCaptionMouseMove(Point newLocation)
        {
            // Passes the new caption drag location to CaptionMouseMove subscribers.
            CallHelper.Call(this, CaptionMouseMove, newLocation);
        }

        protected ILabel CreateCategoryLabel(string text)
        {
            ILabel control = ControlsFactory.CreateLabel(CATEGORY_LABEL_SKIN_ID);
            // AutoSize is turned off, so the label does not resize itself to fit its text.
            control.AutoSize = false;
            control.Text = text;
            return control;
        }

        protected ILabel CreateLabel(string text)
        {
            ILabel control = ControlsFactory.CreateLabel(LABEL_SKIN_ID);
            control.AutoSize = false;
            control.Text = text;
            return control;
        }
    }
}
