using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;

    /// <summary>
    /// Edits a copy of a video wall desktop on a <see cref="VideoWallContentPanel"/> (with the
    /// monitors still free shown beside it); Apply hands the copy over through VideoWallDesktop,
    /// Cancel leaves the original as it was.
    /// </summary>
    public class VideoWallDesktopEditor : Widget.Widget, IVideoWallDesktopEditor
    {
        private const int BUTTONS_DISTANCE = 5;

        private readonly VideoWallContentPanel _content;
        private readonly Button _applyButton = new Button();
        private readonly Button _cancelButton = new Button();

        public VideoWallDesktopEditor(IGraphicControlRenderer renderer, IUIControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            var layout = new SpringLayout();
            Layout = layout;

            _content = new VideoWallContentPanel(renderer, factory);
            Controls.Add(_content);

            _applyButton.Text = StringResources.Global_Apply;
            _applyButton.Click += (s, e) => CallHelper.Call(this, Apply);
            Controls.Add(_applyButton);

            _cancelButton.Text = StringResources.Global_Cancel;
            _cancelButton.Click += (s, e) => CallHelper.Call(this, Cancel);
            Controls.Add(_cancelButton);

            layout.SetConstraint(Edge.Top, _content, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, _content, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _content, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Bottom, _content, -BUTTONS_DISTANCE, Edge.Top, _cancelButton);

            layout.SetConstraint(Edge.Bottom, _cancelButton, -BUTTONS_DISTANCE, Edge.Bottom, this);
            layout.SetConstraint(Edge.Right, _cancelButton, -BUTTONS_DISTANCE, Edge.Right, this);
            layout.SetConstraint(Edge.Bottom, _applyButton, -BUTTONS_DISTANCE, Edge.Bottom, this);
            layout.SetConstraint(Edge.Right, _applyButton, -BUTTONS_DISTANCE, Edge.Left, _cancelButton);
        }

        public event EventHandler Apply;

        public event EventHandler Cancel;

        public IVideoWallVirtualDesktop VideoWallDesktop { get; private set; }

        /// <summary>
        /// The panel moves the monitors it shows, so it gets a copy with monitors and wall
        /// assignments of its own.
        /// </summary>
        public void SetVirtualDesktop(IVideoWallVirtualDesktop desktop, ICollection<IDesktopLayout> desktopLayouts)
        {
            var copy = new VideoWallVirtualDesktop(desktop.Id, desktop.DisplayName);
            foreach (Monitor monitor in desktop.Monitors)
            {
                var clone = (Monitor)monitor.Clone();
                clone.VideoWallAssignment = new MonitorVideoWallAssignment(monitor.VideoWallAssignment.Number, monitor.VideoWallAssignment.Location);
                copy.Add(clone);
            }

            VideoWallDesktop = copy;
            _content.SetVirtualDesktop(copy, desktopLayouts);
            // Shown once there are desktop layouts to list (the panel orders them when it comes in).
            _content.IsAvailableDesktopLayoutsPanelVisible = true;
        }

        public void SetAvailableDesktopLayouts(ICollection<IDesktopLayout> desktopLayouts)
        {
            _content.SetAvailableDesktopLayouts(desktopLayouts);
        }
    }
}
