/*
 * Base widget that draws through a list of graphics areas built on first draw, places its children
 * with an ILayoutItem tree, passes styles down the widget tree and routes input from the focus
 * owner to related widgets. Setting Layout adds the layout's controls as children, and removing a
 * child also takes it out of that layout tree. InvalidateLayout marks the widget dirty and climbs
 * to the parent. ValidateLayout then validates the children, auto-sizes, places the layout inside
 * padding and margin and refits the background. Keyboard, wheel and IME events go to the focus
 * owner, its FocusEventReceivers and its ancestors until one of them handles the event.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using ControlEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.ControlEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class UniversalWidget : BaseRootPane
    {
        #region Properties

        public int DisabledAlpha { get; set; } = 96;

        #endregion

        #region Events

        public event EventHandler Invalidated;
        public event EventHandler HoveredChanged;

        #endregion

        #region Fields
        private Style _style;

        /// <summary>
        /// Widgets that also get the input events routed through this widget; getRedirectWidgets
        /// follows them recursively.
        /// </summary>
        public readonly List<UniversalWidget> FocusEventReceivers = new List<UniversalWidget>();

        /// <summary>
        /// OnDraw draws these in list order, and CreateAreas fills the list only while it is empty.
        /// </summary>
        protected readonly List<IGraphicsArea> Areas = new List<IGraphicsArea>();

        private ILayoutItem _layout;
        private Padding _padding;

        // Controls
        protected IRectangularArea Background;

        private IWidgetImage _backgroundImage;

        #endregion

        public UniversalWidget() : base( null, null )
        {
            MaximumSize = Separator.UNLIMITED_SIZE;
            ClippingState = true;
        }

        /// <summary>
        /// Invalidation climbs the parent chain, so only a widget with no parent raises
        /// Invalidated.
        /// </summary>
        public override void Invalidate()
        {
            base.Invalidate();

            if ( Parent is not null )
                Parent.Invalidate();
            else
                Invalidated.Call( this );
        }

        public IWidgetImage BackgroundImage
        {
            get => _backgroundImage;
            // If the background area already exists, its images are swapped in place; otherwise
            // createBackground picks up the image on the next draw.
            set
            {
                if ( _backgroundImage == value ) return;

                _backgroundImage = value;

                if ( Background is not null )
                    Background.Images = _backgroundImage;

                Invalidate();
            }
        }
        #region ILayoutableControl implementation


        public override void InvalidateLayout()
        {
            // Returning when the widget is already dirty stops repeated climbs to the parent. It
            // also means that calls made during ValidateLayout, before the flag is cleared, are
            // ignored.
            if ( IsLayoutDirty )
                return;

            // Only a layout that is a Separator is invalidated here.
            if (Layout is Layout layout)
                (layout as Separator)?.InvalidateLayout();

            SetStateValue( ControlState.LayoutDirty, true );
            InvalidateLayoutOfParent();
            Invalidate();
        }

        public Size FixedSize
        {
            set => this.SetFixedSize( value );
        }

        public virtual Padding Padding
        {
            get => _padding;
            set
            {
                if ( _padding == value )
                    return;

                _padding = value;
                InvalidateLayout();
            }
        }
        #region Rectangle hover

        public virtual bool IsHovered => IsUnderMouse;

        public override bool IsUnderMouse
        {
            get => base.IsUnderMouse;
            // HoveredChanged is raised only when the under-mouse state actually changes.
            set
            {
                if ( IsUnderMouse == value )
                    return;

                base.IsUnderMouse = value;
                OnHoveredChanged();
            }
        }

        protected virtual void OnHoveredChanged()
        {
            CallHelper.Call( this, HoveredChanged );
        }

        #endregion

        #endregion
        /// <inheritdoc />
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // Areas are created lazily. With no background image and no subclass areas the list
            // stays empty, so CreateAreas runs again on each draw.
            CheckAreas( graphics );

            Areas.ForEach( area => area.Draw( graphics ) );
        }

        /// <summary>
        /// Direct UniversalWidget children, used both for style propagation and for the auto-size
        /// pass.
        /// </summary>
        protected virtual IEnumerable<UniversalWidget> StyleReceivingControls => Controls.OfType<UniversalWidget>();

        protected virtual void CreateAreas( IGraphics graphics )
        {
            createBackground( graphics );
        }

        protected virtual void CheckAreas( IGraphics graphics )
        {
            if ( Areas.Count == 0 )
                CreateAreas( graphics );
        }

        /// <summary>
        /// Left empty because the background is drawn as an area in OnDraw.
        /// </summary>
        protected override void OnDrawBackground( IGraphics graphics )
        {
        }

        protected override void OnParentChanged( IWidget w )
        {
            base.OnParentChanged( w );

            // Attaching to a parent recomputes the style from that parent; detaching leaves the
            // applied style unchanged.
            if ( Parent != null )
                updateStyle();
        }

        public void SetStyle( Style style )
        {
            _style = style;
            updateStyle();
        }

        private void updateStyle()
        {
            // When both exist, the own style is chained to the parent's style. The own style, or
            // else a child style of the parent's, is applied, and the walk repeats for each
            // style-receiving child. With neither, nothing is applied and the children are not
            // visited.
            var styleParent = StyleParent?.Style;
            if ( _style is not null && styleParent is not null )
                _style.Parent = styleParent;

            if ( _style is not null || styleParent is not null )
            {
                applyStyle( _style ?? styleParent!.GetChildStyle( true ) );

                foreach ( UniversalWidget control in StyleReceivingControls )
                    control.updateStyle();
            }
        }

        /// <summary>
        /// The effective style, built recursively up the StyleParent chain when no own style is
        /// set.
        /// </summary>
        private Style Style => _style ?? StyleParent?.Style?.GetChildStyle( true );

        private void applyStyle( Style styleToApply )
        {
            // Looks up a delegate by the widget's runtime type and invokes it with this widget; if
            // there is no match, nothing happens.
            styleToApply.Get( GetType() )?.DynamicInvoke( this );
        }

        protected virtual UniversalWidget StyleParent => Parent as UniversalWidget;

        protected override void OnControlRemoved( ControlEventArgs e )
        {
            base.OnControlRemoved( e );

            // Keeps the layout tree from still placing a control that is no longer a child.
            removeControl( Layout, e.Control );
        }

        /// <summary>
        /// Removes the control from the first Layout that lists it directly; nested layouts are
        /// searched only when the current level does not contain it.
        /// </summary>
        private void removeControl( ILayoutItem item, IGraphicControl control )
        {
            if ( item is Layout layout )
            {
                if ( layout.Items.Contains( ( ILayoutItem )control ) )
                    layout.Items.Remove( ( ILayoutItem )control );
                else
                    layout.Items.ForEach( layoutItem => removeControl( layoutItem, control ) );
            }
        }

        private void createBackground( IGraphics graphics )
        {
            if ( BackgroundImage is null )
                return;

            Background = graphics.CreateArea<IRectangularArea>();
            Background.Images = BackgroundImage;
            Background.Bounds = BackgroundBounds;

            Areas.Add( Background );
        }

        protected virtual RectangleF BackgroundBounds => ClientRectangleF;

        protected virtual RectangleF LayoutRect => LayoutUtils.LayoutItemRect( ClientRectangleF, Layout != null ? Layout.Margin + Padding : Padding );

        public ILayoutItem Layout
        {
            get => _layout;
            set
            {
                if ( _layout == value )
                    return;

                // Controls of the new layout are added as children before it is stored. Controls
                // of the old layout stay children unless RemoveLayoutItems is called.
                addLayoutItems( value );

                _layout = value;
                InvalidateLayout();
            }
        }

        private void addLayoutItems( ILayoutItem layoutItem )
        {
            // Control items that are not yet children are added and nested layouts are walked, so
            // a layout that is itself a control is both added and descended into.
            if ( layoutItem is IGraphicControl layoutControl &&
                 !Controls.Contains( layoutControl ) )
                Controls.Add( layoutControl );

            if ( layoutItem is Layout layout )
                layout.Items.ForEach( addLayoutItems );
        }

        protected void RemoveLayoutItems( ILayoutItem layoutItem )
        {
            removeLayoutItems( layoutItem );

            InvalidateLayout();
        }

        private void removeLayoutItems( ILayoutItem layoutItem )
        {
            if ( layoutItem is IGraphicControl layoutControl &&
                 Controls.Contains( layoutControl ) )
                Controls.Remove( layoutControl );

            if ( layoutItem is Layout layout )
                layout.Items.ToArray().ForEach( removeLayoutItems );
        }

        public override void ValidateLayout()
        {
            if ( !IsLayoutDirty )
                return;

            // Children are validated first so their sizes are current when this widget auto-sizes.
            // The dirty flag is cleared only after placement and the background refit.
            ValidateLayoutOfChildren();

            if ( ShouldAutoSize )
                ProcessAutoSize();

            PerformLayout();

            if ( Background != null )
                Background.Bounds = BackgroundBounds;

            SetStateValue( ControlState.LayoutDirty, false );
        }

        /// <summary>
        /// Размещает компоненты, задающие структуру, на виджете
        /// </summary>
        protected override void PerformLayout()
        {
            // Without a layout, children keep the bounds they already have.
            if ( Layout == null )
                return;

            Layout.BoundsF = LayoutRect;
            Layout.ValidateLayout();
        }

        protected virtual bool ShouldAutoSize => AutoSize;
        public override bool AutoSize
        {
            get => base.AutoSize;
            set
            {
                if ( AutoSize == value )
                    return;

                base.AutoSize = value;

                // Turning auto-size on sizes the widget at once; turning it off resets both size
                // limits to InvalidSize.
                if ( value )
                    ProcessAutoSize();
                else
                    MinimumSize = MaximumSize = LayoutUtils.InvalidSize;
            }
        }

        protected virtual void ProcessAutoSize()
        {
            // Auto-sizing children are processed first, recursively, so the layout sees their new
            // sizes.
            StyleReceivingControls
                .Where( c => c.ShouldAutoSize )
                .ForEach( control => control.ProcessAutoSize() );
            
            if ( Layout != null )
            {
                var padding = Padding + Layout.Margin;
                UpdateMinMaxSize( Layout.MinimumSize + padding.Size, Layout.MaximumSize + padding.Size );
            }
            else
            {
                // The union starts from Rectangle.Empty, so it always includes the origin.
                // Children covering (5,5,100,20) give 105x25, and right padding 4 with bottom
                // padding 2 makes 109x27.
                var childrenBounds = getChildrenBounds();
                FixedSize = ( Size )( childrenBounds.Location + childrenBounds.Size ) +
                            new Size( Padding.Right, Padding.Bottom );
            }
        }

        private Rectangle getChildrenBounds()
        {
            return Controls
                .Where( c => c.GetStateValue( ControlState.Visible ) )
                .Aggregate( Rectangle.Empty, ( rect, control ) => Rectangle.Union( rect, control.Bounds ) );
        }

        /// <summary>
        /// Если <code>true</code>, получает события ввода и будучи невидимым
        /// </summary>
        public bool AcceptsEventsWhileInvisible { get; set; }

        private void getRedirectWidgets( ISet<UniversalWidget> redirectWidgets )
        {
            // Only visible widgets, or those flagged to accept events while invisible, join the
            // set. A widget left out does not pass the walk on to its receivers or ancestors. The
            // result of Add stops revisits, so cycles between receivers and parents end.
            if ( AcceptsEventsWhileInvisible || IsVisible )
            {
                var added = redirectWidgets.Add( this );
                if ( added )
                {
                    foreach ( UniversalWidget recipient in FocusEventReceivers )
                    {
                        recipient.getRedirectWidgets( redirectWidgets );
                    }

                    if ( Parent is UniversalWidget parentWidget )
                        parentWidget.getRedirectWidgets( redirectWidgets );
                }
            }
        }

        private void tryRedirectEvent( Action<UniversalWidget> handler, Func<bool> stopCondition )
        {
            var rootPane = GetRootPane();
            // Routing starts from the focus owner when it is a UniversalWidget, otherwise from
            // this widget.
            var focusOwner = rootPane.FocusManager.FocusOwner as UniversalWidget ?? this;

            var redirectWidgets = new HashSet<UniversalWidget>();
            focusOwner.getRedirectWidgets( redirectWidgets );
            foreach ( UniversalWidget widget in redirectWidgets )
            {
                handler( widget );
                if ( stopCondition() )
                    break;
            }
        }

        public override void ProcessMouseWheel( ChainedMouseEventArgs e )
        {
            tryRedirectEvent( w => w.OnMouseWheel( e ), () => e.Trapped );
        }

        public override void ProcessMouseHorizontalWheel( ChainedMouseEventArgs e )
        {
            tryRedirectEvent( w => w.OnMouseHorizontalWheel( e ), () => e.Trapped );
        }

        public override bool ProcessKeyDown( KeyEventArgs e )
        {
            tryRedirectEvent( w => w.OnKeyDown( e ), () => e.Handled );
            // Key handlers return true whether or not any widget handled the event.
            return true;
        }

        public override bool ProcessKeyUp( KeyEventArgs e )
        {
            tryRedirectEvent( w => w.OnKeyUp( e ), () => e.Handled );
            return true;
        }

        public override bool ProcessKeyPressed( KeyPressEventArgs e )
        {
            tryRedirectEvent( w => w.OnKeyPressed( e ), () => e.Handled );
            return true;
        }

        public override void ProcessImeSetComposition( ImeSetCompositionEventArgs e )
        {
            tryRedirectEvent( w => w.OnImeSetComposition( e ), () => e.Handled );
        }

        public override void ProcessImeFinishCompositingText()
        {
            // This event has no stop condition, so every collected widget receives it.
            tryRedirectEvent( w => w.OnImeFinishCompositingText(), () => false );
        }

        public override void Dispose()
        {
            base.Dispose();
            ClearAreas();
        }

        /// <summary>
        /// Избавиться от всех объектов данного виджета
        /// </summary>
        protected virtual void ClearAreas()
        {
            // The list is emptied before disposal, so a later draw would rebuild the areas instead
            // of reusing disposed ones.
            var areasToDispose = Areas.ToArray();
            Areas.Clear();
            areasToDispose.ForEach( area => area.Dispose() );
        }
        public override HelpText HelpText
        {
            get
            {
                var ui = base.HelpText;
                ui.AddValue( "BackgroundImage", ( IUIAHelpTextSupport )BackgroundImage, true );
                return ui;
            }
        }
    }
}
