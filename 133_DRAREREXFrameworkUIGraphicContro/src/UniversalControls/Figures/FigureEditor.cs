/*
 * Hosts a resizable rectangle over a video preview and draws subtitle text inside it. In edit mode
 * the mouse moves and resizes the rectangle, and an inverted slider inside it sets the fill
 * opacity. Outside edit mode a TitleColorizer bitmap holding the current title rows is centred in
 * the rectangle. State changes only set a dirty flag, and the next CheckAreas repaints once. A
 * frame timer clears titles whose time window has passed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
	public partial class FigureEditor : UniversalWidget, ITopControlForDevicePreview, ITitleColorizerEditor
	{
		/// <summary>
		/// Slider layout in pixels: the slider only appears when the rectangle is wider than 32 and
		/// taller than 38.
		/// </summary>
		const int SLIDER_HEIGHT = 26;
		const int SLIDER_MIN_WIDTH = 20;
		const int SLIDER_MARGIN = 6;
		const int SLIDER_DOUBLE_MARGIN = SLIDER_MARGIN * 2;

		/// <summary>
		/// Grab distance for the rectangle's edges, divided by bounds so it is in the same units as
		/// the figure.
		/// </summary>
		public static readonly Vertex PIXELS_THRESHOLD = new Vertex(5, 5);
		/// <summary>
		/// The cursor is looked up with the indexer, so any direction GetMoveDirection returns must
		/// have an entry here, or KeyNotFoundException is thrown.
		/// </summary>
		public static readonly Dictionary<MoveDirection, Cursor> CURSORS = new Dictionary<MoveDirection, Cursor>(){
			{MoveDirection.NONE, Cursors.Default},
			{MoveDirection.UP_DOWN, Cursors.SizeNS},
			{MoveDirection.LEFT_RIGHT, Cursors.SizeWE},
			{MoveDirection.UP_LEFT, Cursors.SizeNWSE},
			{MoveDirection.UP_RIGHT, Cursors.SizeNESW},
			{MoveDirection.ALL, Cursors.SizeAll},
			{MoveDirection.ROTATE, Cursors.Hand}
		};

		IDrawingArea _drawingArea;
		/// <summary>
		/// Its state is kept relative to bounds: mouse points are divided by bounds, and drawing
		/// multiplies by bounds.
		/// </summary>
		RectangleFigure _rectangle = new RectangleFigure();
		/// <summary>
		/// The slider runs inverted against opacity: slider = Max - (opacity - Min), so with Min 0
		/// and Max 1 an opacity of 0.3 puts the slider at 0.7.
		/// </summary>
		Slider _slider = new Slider(){Min = 0, Max = 1};
		/// <summary>
		/// Dirty flag that CheckAreas reads; several invalidations in a row lead to a single
		/// updateArea.
		/// </summary>
		bool _invalid = false;
		bool _editMode = false;
		string[] _savedTitles = new string[]{};
		TitleColorizer _titleColorizer = null;
		TitleTextFormat _textFormat;
		readonly IFrameTimer _timer;
		DRAREREX.Framework.Utility.TimeRange _sampleDuration = DRAREREX.Framework.Utility.TimeRange.Empty;

		public DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData VideoData { get; set; }
		public Color SearchTextBackColor { get; set; }
		public string[] BeginWords { get; set; }
		public string[] EndWords { get; set; }
		public int SampleDurationInSeconds { get; set; }

		public FigureEditor()
		{
			IsFocusable = true;

			_slider.Cursor = Cursors.Default;
			// After the user moves the slider, _canUpdateOpacity stays false, so SetTitles stops
			// copying the text format's opacity.
			_slider.ValueChanged += (sender, args) => {
				_canUpdateOpacity = false;
				// Reverses the inverted mapping: slider 0.7 with range 0..1 gives opacity 0.3.
				_opacity = Convert.ToSingle(_slider.Max - (_slider.Value - _slider.Min));
				invalidateArea();
				CallHelper.Call(OpacityChanged, this);
			};
			Controls.Add(_slider);

			EditMode = true;
			SearchTextBackColor = Color.Yellow;

			_timer = ServiceLocator.GetInstance<IFrameTimer>();
			_timer.Elapsed += timer_Elapsed;
		}

		public Color ColorBackground { get; set; }

		public string SearchText { get; set; }

		public Color BackColorOpacity { get {
				return GetBackColorOpacity(ColorBackground);
			 } }

		public Color SearchTextBackColorOpacity { get {
				return GetBackColorOpacity(SearchTextBackColor);
			} }

		public Color GetBackColorOpacity(Color backColor)
		{
			// Opacity must stay within 0..1, or the alpha falls outside 0..255 and FromArgb
			// throws; 0.5 gives 127.5, which rounds to 128.
			return Color.FromArgb((int)Math.Round(Opacity * 255), backColor);
		}
		

		public bool EraseAfterEnd { get; set; }

		public bool EditMode
		{
			get {
				return _editMode;
			}
			set {
				_editMode = value;
				// updateSlider can hide the slider again if the rectangle is too small.
				_slider.IsVisible = _editMode;
			}
		}

		public RectangleF Area
		{
			get {
				return (RectangleF)_rectangle.State.Corrected;
			}
			set {
				// Skipping equal values prevents a repaint and an AreaChanged event each time
				// SetTitles reapplies the same area.
				if (value == Area) {
					return;
				}
				_rectangle.State = (Box)value;
				invalidateArea();
				updateSlider();
				CallHelper.Call(AreaChanged, this);
			}
		}

		float _opacity = 0.0f;
		public float Opacity
		{
			get {
				return _opacity;
			}
			set {
				if (MathHelper.FloatCompare(_opacity, value) == 0)
				{
					return;
				}
				_opacity = value;
				// Changing the slider's value here keeps it in sync with the stored opacity.
				_slider.Value = _slider.Max - (value - _slider.Min);
			}
		}

		public float MaxOpacity
		{
			get {
				return Convert.ToSingle(_slider.Max);
			}
			set {
				// Changing the range does not recompute _opacity; only the slider position mapping
				// changes.
				_slider.Max = value;
				invalidateArea();
			}
		}

		public float MinOpacity
		{
			get {
				return Convert.ToSingle(_slider.Min);
			}
			set {
				_slider.Min = value;
				invalidateArea();
			}
		}

		public IVideoFrameDrawingArea DrawingArea { get; set; }

		public bool ShowTime { get; set; }
		public global::System.Drawing.Color Color { get; set; }

		bool _canUpdateOpacity = true;

		public EventHandler OpacityChanged;
		public EventHandler AreaChanged;

		protected override void CreateAreas(IGraphics graphics)
		{
			base.CreateAreas(graphics);

			// updateArea uses _drawingArea, so no repaint can happen before this has run.
			_drawingArea = graphics.CreateArea<IDrawingArea>();
			Areas.Add(_drawingArea);
			InvalidateLayout();
		}

		protected override void PerformLayout()
		{
			base.PerformLayout();

			invalidateArea();
			updateSlider();
		}

		protected override void CheckAreas(IGraphics graphics)
		{
			base.CheckAreas(graphics);
			if (_invalid) {
				updateArea();
				_invalid = false;
			}
		}

		void invalidateArea()
		{
			_invalid = true;
		}

		void updateArea()
		{
			_drawingArea.Bounds = ClientRectangleF;

			using (var g = _drawingArea.GetGraphics()) {
				// SourceCopy with a transparent brush wipes earlier pixels instead of blending
				// over them.
				g.CompositingMode = global::System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				g.FillRectangle(new global::System.Drawing.SolidBrush(global::System.Drawing.Color.FromArgb(0, 0, 0, 0)), ClientRectangleF);

				// In edit mode only the rectangle is drawn; titles stay hidden until editing ends.
				if (EditMode) {
					GuiHelper.Draw(_rectangle, g, bounds, BackColorOpacity);
					return;
				}
				if (_titleColorizer != null) {
					// Centres the bitmap: a rectangle at left 100, width 300 and a bitmap 280 wide
					// give X = 110.
					RectangleF rect = (RectangleF)(_rectangle.State.Corrected * bounds);
					rect.X = rect.Left + (rect.Width - _titleColorizer.Bitmap.Width) / 2;
					rect.Y = rect.Top + (rect.Height - _titleColorizer.Bitmap.Height) / 2;
					g.DrawImageUnscaled(_titleColorizer.Bitmap, new Point((int)Math.Round(rect.Left), (int)Math.Round(rect.Top)));
				}
			}
		}

		/// <summary>
		/// Scaling box for figure coordinates: origin at zero, two pixels smaller than the client
		/// in each direction, so a 402x302 client gives 400x300.
		/// </summary>
		Box bounds {
			get {
				return Box.FromPointAndSize(
					new Vertex(),
					new Vertex(ClientSize.Width - 2, ClientSize.Height - 2)
				);
			}
		}

		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (EditMode) {
				// Capture keeps mouse events coming while a drag leaves the control.
				Capture = true;
				_rectangle.BeginChange((Vertex)e.Location / bounds, PIXELS_THRESHOLD / bounds);
			}
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (EditMode) {
				// Dragging updates the rectangle; plain hovering only updates the cursor.
				if (_rectangle.IsChanging) {
					_rectangle.Change((Vertex)e.Location / bounds);
					invalidateArea();
					updateSlider();
					CallHelper.Call(AreaChanged, this);
				}
				updateCursor((Vertex)e.Location);
			}
		}

		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (EditMode) {
				Capture = false;
				if (_rectangle.IsChanging) {
					// AreaChanged was already raised during the move, so only a repaint and cursor
					// refresh follow here.
					_rectangle.EndChange(true);
					invalidateArea();
					updateCursor((Vertex)e.Location);
				}
			}
		}

		void updateCursor(Vertex mouseLocation)
		{
			Cursor = CURSORS[_rectangle.GetMoveDirection(mouseLocation / bounds, PIXELS_THRESHOLD / bounds)];
		}

		void updateSlider()
		{
			var rect = (RectangleF)(_rectangle.State.Corrected * bounds);
			// Example: a 200x100 rectangle at (50,40) passes both tests, and the slider gets
			// bounds (56,46,188,26).
			bool visible = rect.Width > SLIDER_MIN_WIDTH + SLIDER_DOUBLE_MARGIN
						   && rect.Height > SLIDER_HEIGHT + SLIDER_DOUBLE_MARGIN;
			_slider.IsVisible = visible && EditMode;
			if (visible) {
				_slider.BoundsF = new RectangleF(rect.Left + SLIDER_MARGIN, rect.Top + SLIDER_MARGIN, rect.Width - SLIDER_DOUBLE_MARGIN, SLIDER_HEIGHT);
			}
		}

		void clear()
		{
			SetTitles(null);
		}

		public void SetTitles(TitleObject titleObject = null)
		{
			// If the text format is already default, nothing is on screen, so repeated clears
			// return early.
			if (titleObject == null || isExpired(titleObject))
			{
				if (_textFormat == default(TitleTextFormat))
				{
					return;
				}
				_textFormat = default(TitleTextFormat);
				_savedTitles = Array.Empty<string>();
				_titleColorizer?.Dispose();
				_titleColorizer = null;
				if (IsVisible)
				{
					invalidateArea();
				}
			}
			else
			{
				// Stored so the timer can later test whether these titles have expired.
				_sampleDuration = new DRAREREX.Framework.Utility.TimeRange(titleObject.BeginDateTime, titleObject.EndDateTime);
				_textFormat = titleObject.TextFormat;
				var titles = titleObject.Titles.Select(textBlock => textBlock.Text).ToArray();
				if (ShowTime) {
					var time = titleObject.BeginDateTime.ToLocalTime().ToString("yyyy-MM-dd HH-mm-ss.fff");
					titles = titles.Select(row => "[" + time + "] " + row).ToArray();
				}
				_savedTitles = titles;
				// Opacity follows the text format only until the user has moved the slider.
				if (_canUpdateOpacity)
				{
					Opacity = (float)_textFormat.Opacity;
				}
				// Goes through the Area setter, so the slider is placed and AreaChanged is raised.
				Area = _textFormat.Area;
				// Finds the last row containing any begin word and drops the rows before it: [a,
				// "start b", c] with "start" gives ["start b", c]. BeginWords must not be null.
				for (var row = _savedTitles.Length - 1; row > -1; row--) {
					var titleRow = _savedTitles[row];
					if (BeginWords.Any(o => titleRow.IndexOf(o, StringComparison.CurrentCultureIgnoreCase) >= 0)) {
						_savedTitles = _savedTitles.Skip(row).ToArray();
						break;
					}
				}
				if (EraseAfterEnd) {
					// Drops the last row containing an end word and every row before it: [x,
					// "end", y] gives [y], and a match on the final row leaves nothing.
					for (var row = _savedTitles.Length - 1; row > -1; row--)
					{
						var titleRow = _savedTitles[row];
						if (EndWords.Any(o => titleRow.IndexOf(o, StringComparison.CurrentCultureIgnoreCase) >= 0))
						{
							_savedTitles = _savedTitles.Skip(row + 1).ToArray();
							break;
						}
					}
				}
				createOrUpdateTitleColoriser();
			}
		}

		void timer_Elapsed(object sender, EventArgs e)
		{
			// The expiry check runs only while some rows are still shown.
			if (_savedTitles != null && _savedTitles.Any() && isExpired(_sampleDuration))
			{
				clear();
			}
		}

		bool isExpired(TitleObject sample) {
			return isExpired(new DRAREREX.Framework.Utility.TimeRange(sample.BeginDateTime, sample.EndDateTime));
		}

		bool isExpired(DRAREREX.Framework.Utility.TimeRange sampleDuration) {
			// A zero duration turns expiry off, and an empty range never expires.
			if (SampleDurationInSeconds == 0 || sampleDuration.IsEmpty()) {
				return false;
			}
			var begin = sampleDuration.Begin == DateTime.MaxValue ? sampleDuration.Begin : sampleDuration.Begin.AddMilliseconds(-500);
			var originalEnd = sampleDuration.End;
			// The MaxValue guard avoids the overflow AddSeconds would throw.
			var generatedEnd = sampleDuration.Begin == DateTime.MaxValue ? sampleDuration.Begin : sampleDuration.Begin.AddSeconds(SampleDurationInSeconds);
			// The end is the later of the real end and begin plus the duration: begin 10:00:00,
			// end 10:00:02 and 5 seconds give 09:59:59.5 to 10:00:05.
			var end = MathHelper.Max(originalEnd, generatedEnd);
			// Uses the time of the last rendered video frame, and falls back to the current UTC
			// time when there is none.
			var time = VideoData?.LastRenderedFrameTime ?? DateTime.MinValue;
			if (time == DateTime.MinValue)
			{
				time = DateTime.UtcNow;
			}
			var range = new DRAREREX.Framework.Utility.TimeRange(begin, end);
			return !range.IsInRange(time, 500);
		}

		public override void Dispose()
		{
			if (_titleColorizer != null) {
				_titleColorizer.Dispose();
				_titleColorizer = null;
			}
			// Unhooks the service-located timer so it stops calling into a disposed editor.
			_timer.Elapsed -= timer_Elapsed;
			base.Dispose();
		}

		protected override void OnSizeChanged()
		{
			createOrUpdateTitleColoriser();
		}

		void createOrUpdateTitleColoriser()
		{
			var rect = (RectangleF)(_rectangle.State.Corrected * bounds);
			var size = rect.Size.ToSize();
			// The bitmap is sized to the rectangle, so a size change forces a new colorizer.
			if (_titleColorizer != null && size != _titleColorizer.Bitmap.Size) {
				_titleColorizer.Dispose();
				_titleColorizer = null;
			}
			// A colorizer is created only when a text format is set.
			if (_textFormat!= default(TitleTextFormat) && _titleColorizer == null) {
				_titleColorizer = new TitleColorizer(size, this) { SearchText = SearchText };
			}
			if (_titleColorizer == null) {
				return;
			}
			var awake = _titleColorizer.SetTitles(_savedTitles, _textFormat);
			_titleColorizer.Visible = IsVisible;
			// Repaints only when the control is visible and the colorizer's SetTitles returns
			// true.
			if (IsVisible && awake) {
				invalidateArea();
			}
		}

		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();

			invalidateArea();
		}
	}

	class GuiHelper
	{
		public static void Draw(RectangleFigure figure, global::System.Drawing.Graphics g, Box bounds, Color color)
		{
			// Converts the figure into a pixel rectangle using the same bounds scaling as the
			// editor.
			var rectangle = ((RectangleF)(figure.State.Corrected * bounds)).ToRectangle();

			g.FillRectangle(new global::System.Drawing.SolidBrush(color), rectangle);

			// A 3-pixel red outline, with small squares at the corners as drag handles.
			var pen = new global::System.Drawing.Pen(global::System.Drawing.Color.Red, 3);
			g.DrawRectangle(pen, rectangle);
			drawPoint(g, pen, rectangle.Left, rectangle.Top);
			drawPoint(g, pen, rectangle.Right, rectangle.Top);
			drawPoint(g, pen, rectangle.Left, rectangle.Bottom);
			drawPoint(g, pen, rectangle.Right, rectangle.Bottom);
		}

		static void drawPoint(global::System.Drawing.Graphics g, global::System.Drawing.Pen pen, int x, int y)
		{
			// A 4x4 square centred on the corner point.
			g.DrawRectangle(pen, x - 2, y - 2, 4, 4);
		}
	}
}
