/*
 * Base widget that tracks a selected flag, raising SelectedChanged only on real changes while not
 * disposed, and exposes padding-adjusted bounds plus size checks against MinimalSizeToShowButtons.
 * StatusBorder is virtual but inert here, and the zoom request event keeps no handlers.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
	public class SelectableWidget : Widget, ISelectableControl
	{
		private bool _isSelected;

		protected SelectableWidget(
			string skinId,
			IGraphicControlRenderer renderer,
			IGraphicControlLayerFactory layerFactory)
			: base(skinId, renderer, layerFactory)
		{
			// Zooming and state switching default to on.
			IsZoomable = true;
			IsStateSwitchingSupported = true;
		}

		protected SelectableWidget(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
			: this(string.Empty, renderer, layerFactory)
		{
		}

		/// <summary>
		///     Base <see cref="SelectableWidget"/> type doesn't support the <see cref="ISelectableControl.StatusBorder"/>
		/// </summary>
		public virtual StatusBorder StatusBorder
		{
			get => StatusBorder.None;
			// Assignments are ignored, so reading always gives None.
			set { }
		}

		public virtual IControlSelectionStyle SelectionStyle { get; set; }

		public bool IsHideNeeded { get; set; }

		public virtual bool IsSelected
		{
			get => _isSelected;
			set
			{
				// Assigning the current value raises nothing.
				if (_isSelected != value)
				{
					_isSelected = value;
					onSelectedChanged();
				}
			}
		}

		public event EventHandler SelectedChanged;
		/// <summary>
		/// Bounds shrunk by padding: Bounds (0,0,100,50) with padding 5 on every side gives
		/// (5,5,90,40).
		/// </summary>
		public Rectangle VisibleBounds =>
			new Rectangle(
				Bounds.X + Padding.Left,
				Bounds.Y + Padding.Top,
				Bounds.Width - Padding.Horizontal,
				Bounds.Height - Padding.Vertical);

		/// <summary>
		/// Strict comparison: a client height equal to the minimum does not count as enough.
		/// </summary>
		public bool IsHeightEnough => ClientSize.Height > MinimalSizeToShowButtons.Height;

		public bool IsWidthEnough => ClientSize.Width > MinimalSizeToShowButtons.Width;

		public bool IsSizeEnough => IsWidthEnough && IsHeightEnough;

		public bool IsZoomable { get; set; }
		public bool IsStateSwitchingSupported { get; set; }
		public Size MinimalSizeToShowButtons { get; set; }

		public event EventHandler ZoomInIfCellSmallRequested
		{
			// Empty accessors store no handlers, so subscribers are never called.
			add { }
			remove { }
		}

		private void onSelectedChanged()
		{
			// No event is raised once the widget is disposed.
			if (IsDisposed)
			{
				return;
			}

			CallHelper.Call(SelectedChanged, this);
		}
	}
}
