/*
 * Wraps a widget in a scroll panel and shows it as a billboard on the map scene, sized from its
 * content but limited by a 225x200 default.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// Панель управления
    /// </summary>
    internal class ControlPanel : ControlBillboard
    {
        public ControlPanel(MapScene scene, UniversalWidget widget)
            : base(scene, createScrollPanel(widget), new PointF(0, -1))
        {
            ParentPriorityOffset = 11;
            UpdateSize();
        }

        /// <summary>
        /// Возвращает контроллер, добавленный на панель управления
        /// </summary>
        public UniversalWidget Content => ScrollPanel.Content as UniversalWidget;

        /// <summary>
        /// Возвращает скроллер, содержащий контроллер, добавленный на панель управления
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
        public ScrollPanel ScrollPanel => Widget as ScrollPanel;

        /// <summary>
        /// Static because it runs inside the base constructor call, and validating the layout here
        /// gives the widget a usable Size before UpdateSize reads it.
        /// </summary>
        private static ScrollPanel createScrollPanel(UniversalWidget widget)
        {
            var scrollPanel = new ScrollPanel();
            scrollPanel.Content = widget;
            widget.ValidateLayout();

            return scrollPanel;
        }

        /// <summary>
        /// Обновить размер контроллера панели управления
        /// </summary>
        public void UpdateSize()
        {
            var defaultSize = new Size(225, 200);
            var contentSize = Content.Size;

            // Content wider than 50 gets 20 added to each side, so 100x40 becomes 120x60; the
            // result is then limited against 225x200 by IntersectSizes.
            if (contentSize.Width > 50)
                contentSize += new Size(20, 20);
            ScrollPanel.FixedSize = LayoutUtils.IntersectSizes(contentSize, defaultSize);
        }
    }
}
