using System;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.FocusSupport;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
    /// <summary>
    /// Provides a widget that can be selected.
    /// </summary>
    public class SelectebleWidget : Widget, ISelectableControl
    {
        #region Fields

        /// <summary>
        /// Is selected.
        /// </summary>
        private bool _isSelected;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectebleWidget" /> class.
        /// </summary>
        public SelectebleWidget(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) :
            base(skinId, renderer, layerFactory)
        {
            // Every widget of this kind starts out zoomable and with state switching on. Callers
            // can switch either flag off after construction.
            IsZoomable = true;
            IsStateSwitchingSupported = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectebleWidget" /> class.
        /// </summary>
        public SelectebleWidget(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : this(string.Empty, renderer, layerFactory)
        {
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when the IsSelected flag of the control has changed.
        /// </summary>
        public event EventHandler SelectedChanged;

        /// <summary>
        /// not used
        /// </summary>
        public event EventHandler ZoomInIfCellSmallRequested
        {
            // The accessors discard handlers, so subscribing has no effect and this event never
            // fires.
            add { }
            remove { }
        }
        #endregion Events

        #region IUIWidgetProperties

        /// <summary>
        /// Gets or sets StatusBorder for visual channel.
        /// </summary>
        public virtual StatusBorder StatusBorder
        {
            // The getter always returns the default value and the setter ignores its value.
            // Derived classes must override this property to keep a real border.
            get { return default(StatusBorder); }
            set
            {
            }
        }

        public bool IsHideNeeded { get; set; }

        /// <summary>
        /// Gets whether the IsSelected flag of the control is true.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The event is raised only on an actual change. Assigning the current value again
                // raises nothing.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    onSelectedChanged();
                }
            }
        }

        /// <summary>
        /// Gets area of widget without padding area (<see cref="IControl.Padding"/>).
        /// </summary>
        public Rectangle VisibleBounds
        {
            get
            {
                // Example: bounds (10,10,200x100) with a padding of 5 on every side give
                // (15,15,190x90).
                return new Rectangle(Bounds.X + Padding.Left, Bounds.Y + Padding.Top,
                    Bounds.Width - Padding.Horizontal, Bounds.Height - Padding.Vertical);
            }
        }

        /// <summary>
        /// Gets whether height of the parent container enough to show buttons or layer switching.
        /// </summary>
        public bool IsHeightEnough
        {
            // The comparison is strict, so a height equal to the minimum counts as not enough.
            // With the default empty minimum, any positive height is enough.
            get { return ClientSize.Height > MinimalSizeToShowButtons.Height; }
        }

        /// <summary>
        /// Gets whether width of the parent container enough to show buttons or layer switching.
        /// </summary>
        public bool IsWidthEnough
        {
            get { return ClientSize.Width > MinimalSizeToShowButtons.Width; }
        }

        /// <summary>
        /// Gets whether the size of the parent container is enough to show buttons or layer switching.
        /// </summary>
        public bool IsSizeEnough
        {
            get { return IsWidthEnough && IsHeightEnough; }
        }

        /// <summary>
        /// Gets or sets whether this visual channel zoomable widget or not.
        /// </summary>
        public bool IsZoomable { get; set; }

        /// <summary>
        /// Gets or sets whether this visual channel widget supports layer switching or not.
        /// </summary>
        public bool IsStateSwitchingSupported { get; set; }

        /// <summary>
        /// Gets or sets size to show buttons.
        /// </summary>
        public Size MinimalSizeToShowButtons { get; set; }

        #endregion IUIWidgetProperties

        #region Implementation

        /// <summary>
        /// Raises the SelectedChanged event.
        /// </summary>
        private void onSelectedChanged()
        {
            // Handlers are never called after disposal, so they never receive a disposed sender.
            if (IsDisposed)
                return;
            CallHelper.Call(SelectedChanged, this);
        }

        #endregion Implementation
    }
}
