/*
 * A storyboard thumbnail for a camera and time range, with an optional delete button in the
 * top-right corner of its image. The base thumbnail gets empty ids, no alert, no detector data and
 * no zoom. The delete button is created hidden, and IsDeleteButtonVisible adds it to or removes it
 * from the controls and the layout. A click on the button raises DeleteButtonClicked.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    public class StoryBoardFragmentThumbnail : SearchFragmentThumbnail
    {
        public event EventHandler DeleteButtonClicked;

        private readonly ISimpleButton _deleteButton;

        public StoryBoardFragmentThumbnail(IUIControlsFactory factory, ICameraAdapter camera, TimeRange fragmentRange,
            IImageButtonRenderer renderer)
            : base("", factory, Guid.Empty, camera, Guid.Empty,
                fragmentRange, null, false, global::System.Drawing.RectangleF.Empty, 
                null, renderer, "")
        {
            _deleteButton = factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            // Both the button's layer and its allowed layers are set to the factory's top layer.
            _deleteButton.Layer = factory.LayerFactory.GetTopLayer();
            _deleteButton.PossibleLayers = new[] {factory.LayerFactory.GetTopLayer()};
            _deleteButton.IsVisible = false;
            _deleteButton.Click += (o, e) =>
            {
                // The thumbnail, not the button, is passed as the sender of the event.
                CallHelper.Call(DeleteButtonClicked, this);
            };
        }

        public bool IsDeleteButtonVisible
        {
            get => _deleteButton.IsVisible;
            set
            {
                // Showing the button attaches it to the top and right edges of ContentImage.
                // Hiding it removes its layout constraints first and then removes it from
                // Controls.
                if (value)
                {
                    Controls.Add(_deleteButton);
                    SpringLayout.SetConstraint(Edge.Top, _deleteButton, 0, Edge.Top, ContentImage);
                    SpringLayout.SetConstraint(Edge.Right, _deleteButton, 0, Edge.Right, ContentImage);
                }
                else
                {
                    SpringLayout.RemoveLayoutControl(_deleteButton);
                    Controls.Remove(_deleteButton);
                }

                // The visibility is stored on the button itself, and the getter reads it from
                // there.
                _deleteButton.IsVisible = value;
            }
        }

        public override void Dispose()
        {
            // The button is disposed here whether or not it is currently in Controls.
            _deleteButton.Dispose();
            base.Dispose();
        }
    }
}
