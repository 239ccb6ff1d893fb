/*
 * Builds a vertical rollback timeline from a slider pinned to the top and a RollbackTimeScale that
 * a SpringLayout keeps SCALE_WIDTH pixels wide on the right edge. The track area fills the width
 * to the left of the scale. Cursor time and range changes are passed to the scale, which also
 * supplies the cursor offset. The single track's segments are refreshed when TrackId matches.
 * Drawing runs the renderer's background first, then the base drawing, then the renderer's
 * overlay.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.BaseUtils;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using System.Drawing;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Rollback
{
	public class RollbackTimeline : AbstractTimeline<IRollbackTimeScale>, IRollbackTimeline
	{
		public const string ROLLBACK_TIMELINE_SLIDER_SKIN = "RollbackTimeline_Slider";

		/// <summary>
		/// Fixed width of the scale; the track area width subtracts it too.
		/// </summary>
		private const int SCALE_WIDTH = 33;

		private readonly IRollbackTimelineRenderer _renderer;
	   
		public RollbackTimeline(IRollbackTimelineRenderer renderer, IGraphicControlsFactory controlsFactory, string skinId)
			: base(skinId, renderer, controlsFactory)
		{
			Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
			_renderer = Guard.ArgumentNotNull<IRollbackTimelineRenderer>(renderer, "renderer");

			Style = new RollbackTimelineStyle();
			PossibleLayers = new List<IGraphicControlLayer> { controlsFactory.LayerFactory.GetTopLayer() };

			var layout = new SpringLayout();
			Slider = controlsFactory.CreateSlider(ROLLBACK_TIMELINE_SLIDER_SKIN, false, String.Empty, String.Empty);
			layout.SetConstraint(Edge.Top, Slider, 0, Edge.Top, this);

			Scale = controlsFactory.CreateRollbackTimeScale(String.Empty);
			Scale.Size = new Size(SCALE_WIDTH, SCALE_WIDTH);

			Controls.Add(Scale);
			Controls.Add(Slider);

			// The scale's left edge sits SCALE_WIDTH pixels left of the control's right edge, so
			// the scale stays that wide as the control resizes.
			layout.SetConstraint(Edge.Left, Scale, -SCALE_WIDTH, Edge.Right, this);
			layout.SetConstraint(Edge.Right, Scale, 0, Edge.Right, this);
			layout.SetConstraint(Edge.Top, Scale, 0, Edge.Top, this);

			Layout = layout;
			IsFocusable = true;
			// Computed here so the track area exists before the first size change or layout pass.
			updateTracksAreaBounds();
			ClippingState = true;
		}

		protected override void OnSkinApplied()
		{
			_renderer.InvalidateStyle();
			base.OnSkinApplied();
		}

		public IRollbackTimelineStyle Style { get; set; }

		public void SetTrack(ITrackUI track)
		{
			Track = Guard.ArgumentNotNull(track, "track");
			Track.Width = 10;
			Track.Location = 0;
			InvalidateControl();
		}

		public void UpdateTrack(ITrackUI track)
		{
			// Only a track with the same TrackId updates the segments and any other is ignored,
			// but the control is still invalidated.
			if (Track != null && Track.TrackId == track.TrackId)
			{
				Track.UpdateSegments(track.Segments);
			}
			InvalidateControl();
		}

		public override DateTime CursorTime
		{
			get { return Scale.CursorTime; }
			protected set
			{
				Scale.CursorTime = value;
				base.CursorTime = value;
				InvalidateControl();
			}
		}

		public override float CursorOffset
		{
			get { return Scale.GetScaleOffsetForTime(CursorTime); }
		}

		public ITrackUI Track { get; private set; }

		public void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, bool isItFinal)
		{
			// IsItFinal holds the caller's value only while the range and cursor change. The
			// finally block restores it even if a setter throws.
			var previous = Scale.IsItFinal;
			Scale.IsItFinal = isItFinal;
			try
			{
				Range = range;
				CursorTime = cursorTime;
				_renderer.InvalidateStyle();
			}
			finally
			{            
				Scale.IsItFinal = previous;
			}
		}

		public void SetTimelineAlertPosition(DateTime alertTime)
		{
			Scale.SetAlertDateTime(alertTime);
			InvalidateControl();
		}

		protected override float SliderYOffset { get { return Style.SliderYOffset; } }

		protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
			_renderer.DrawBackground(this);
			base.OnDraw(graphics, selector);
			_renderer.Draw(this);
		}

		public override void ProcessMouseMove(ChainedMouseEventArgs e)
		{
			base.ProcessMouseMove(e);

			// While the mouse is captured the cursor shape is left as it is.
			if (Capture)
			{
				return;
			}

			// Shows the vertical resize cursor when the pointer's Y lies on the cursor time.
			if (IsPointAssociateWithTime(CursorTime, e.Y))
			{
				this.SetCursor(Cursors.SizeNS);
			}
			else
			{
				this.SetCursor(Cursors.Default);
			}
		}

		protected override void OnClientSizeChanged()
		{
			updateTracksAreaBounds();
			base.OnClientSizeChanged();
			InvalidateControl();
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();
			// Runs after the base layout so it reads the scale's current ScaleBounds.
			updateTracksAreaBounds();
		}

		private void updateTracksAreaBounds()
		{
			// Starts at x 0, spans the client width minus the scale and matches the scale's
			// vertical extent; a 200 px wide control gives a 167 px track area.
			TracksAreaBounds = new Rectangle(0,
				Scale.ScaleBounds.Top,
				ClientSize.Width - SCALE_WIDTH,
				Scale.ScaleBounds.Height);
		}
	}
}
