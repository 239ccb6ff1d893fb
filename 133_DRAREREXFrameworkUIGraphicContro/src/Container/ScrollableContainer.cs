/*
 * Hosts one scrollable content widget inside a single-column scroll panel with a bar, which is
 * stretched to fill the container, and keeps the panel's control size matched to the content's
 * preferred height. The Content setter moves subscriptions and the panel's children from the old
 * content to the new one. Size and preferred-height notifications from both the panel and the
 * content go to one handler, which resizes the panel's control area, lays it out again and raises
 * ContentHeightChanged. Dispose removes these subscriptions before the base widget is disposed.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Container
{
    /// <summary>
    /// Контейнер с прокручиваемым контентом.
    /// </summary>
    public class ScrollableContainer : Widget.Widget, IScrollableContainer
    {
        /// <summary>
        /// Идентификатор скина контрола.
        /// </summary>
        public const string CONTAINER_SKIN_ID = "{4CF2A300-8B58-4B37-8A42-86A95850AEF9}";

        /// <summary>
        /// Идентификатор скина прокручиваемой панели.
        /// </summary>
        public const string SCROLL_PANEL_SKIN_ID = "{06328A55-166A-4A40-8344-94D0B12D4514}";

        /// <summary>
        /// Created once in the constructor; its SizeChanged handler is also attached to the
        /// content's SizeChanged.
        /// </summary>
        private readonly IScrollPanel _scrollPanel;
        private readonly SpringLayout _layout;
        private IScrollableContent _content;             

        /// <summary>
        /// Создает новый экземпляр типа <see cref="ScrollableContainer"/>.
        /// </summary>
        /// <param name="skinId">Идентификатор скина.</param>
        /// <param name="panelSkinId">Идентификатор скина прокручиваемой панели.</param>
        /// <param name="renderer">Рендер.</param>
        /// <param name="factory">Фабрика контролов.</param>
        public ScrollableContainer(string skinId, string panelSkinId, 
            IGraphicControlRenderer renderer,
            IGraphicControlsFactory factory) :
            base(skinId, renderer, factory.LayerFactory)
        {
            _scrollPanel = factory.CreateScrollPanelWithBar(panelSkinId);
            _scrollPanel.IsMultipleColumnsSupported = false;
            _scrollPanel.SizeChanged += scrollPanel_SizeChanged;
            Controls.Add(_scrollPanel);            
            // The layout is also kept in _layout so that setConstraints can add constraints to it.
            Layout = _layout = new SpringLayout();
            setConstraints();            
        }

        /// <summary>
        ///Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public override void Dispose()
        {
            // Handlers are removed before base.Dispose, and content handlers exist only while
            // content is set.
            _scrollPanel.SizeChanged -= scrollPanel_SizeChanged;
            if (_content != null)
            {
                unsubscribeFromContent();
            }

            base.Dispose();
        }

        /// <summary>
        /// Происходит при изменении высоты контента.
        /// </summary>
        public event EventHandler ContentHeightChanged;

        /// <summary>
        /// Высота контента.
        /// </summary>
        public int ContentHeight
        {
            // Preferred content height plus vertical padding: 350 and a padding of 8 give 358. It
            // reads _content unchecked, so Content must be set first.
            get { return _content.PrefferedHeight + Padding.Vertical; }
        }

        /// <summary>
        /// Контент.
        /// </summary>
        public IScrollableContent Content
        {
            get { return _content; }
            set
            {
                // Assigning the same instance does nothing, so that content is neither removed nor
                // added again.
                if (_content != value)
                {
                    if (_content != null)
                    {
                        // The old content's handlers go first; then everything in the panel passes
                        // through RemoveAndDisposeAll, not only the content.
                        unsubscribeFromContent();
                        _scrollPanel.RemoveAndDisposeAll();
                    }

                    // Assigning null just empties the panel, and later height notifications return
                    // early.
                    _content = value;

                    if (_content != null)
                    {
                        // Handlers are attached before Add, so size changes raised while the
                        // content is being added already reach onContentHeigthChanged.
                        subscribeOnContent();
                        _scrollPanel.Add(_content);
                    }
                }
            }
        }

        /// <summary>
        /// Скроллит контент вниз.
        /// </summary>
        public void ScrollContentToBottom()
        {
            _scrollPanel.ScrollToBottom();
        }        

        private void scrollPanel_SizeChanged(object sender, EventArgs e)
        {
            onContentHeigthChanged();
        }

        private void subscribeOnContent()
        {
            _content.PrefferedHeightChanged += content_PrefferedHeightChanged;
            // Content size changes share the panel's handler, because both only trigger a
            // recomputation.
            _content.SizeChanged += scrollPanel_SizeChanged;
        }

        private void unsubscribeFromContent()
        {
            _content.PrefferedHeightChanged -= content_PrefferedHeightChanged;
            _content.SizeChanged -= scrollPanel_SizeChanged;
        }

        /// <summary>
        /// Pins each edge of the panel to the same edge of this container with zero offset, so the
        /// panel covers the whole area.
        /// </summary>
        private void setConstraints()
        {
            _layout.SetConstraint(Edge.Left, _scrollPanel, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _scrollPanel, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _scrollPanel, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _scrollPanel, 0, Edge.Bottom, this);
        }

        private void content_PrefferedHeightChanged(object sender, EventArgs e)
        {
            onContentHeigthChanged();            
        }

        private void onContentHeigthChanged()
        {
            if (_content == null)
            {
                return;
            }

            // With a ContainerWidth of 200 and a PrefferedHeight of 350 this gives 200×350. The
            // panel is resized and laid out again only when this differs from its current
            // ControlSize.
            Size newScrollPanelControlSize = new Size(_scrollPanel.ContainerWidth, _content.PrefferedHeight);

            if (_scrollPanel.ControlSize != newScrollPanelControlSize)
            {
                _scrollPanel.ControlSize = newScrollPanelControlSize;
                // Invalidating before validating forces the panel to recompute its layout for the
                // new control size.
                _scrollPanel.InvalidateLayout();
                _scrollPanel.ValidateLayout();
            }

            // Raised on every call once content exists, even when no resize happened.
            ContentHeightChanged.Call(this);
        }
    }
}
