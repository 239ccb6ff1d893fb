/*
 * Draws subtitle rows over a video preview and, in edit mode, lets the user drag and resize a
 * frame rectangle and set opacity with a slider inside it. SetTitles pushes a TitleObject into a
 * subject that is consumed via ObserveOnMain by setTitlesByRequest, which splits, timestamps and
 * trims the rows and hands them to a TitleColorizer that renders a bitmap sized to the rectangle.
 * Drawing is deferred: changes only set the _invalid flag, and CheckAreas repaints the drawing
 * area on its next pass. A background loop checks once per DELAY whether the video time has left
 * the title time range and then clears the titles with SetTitles(); cancelToken stops that loop on
 * every new request and on dispose.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Titles
{
	public class TitlesView : UniversalWidget, ITopControlForDevicePreview, ITitlesView, ITitleColorizerEditor
	{
		private const int SLIDER_HEIGHT = 26;
		/// <summary>
		/// Smallest slider width, 20 px; updateSlider adds SLIDER_DOUBLE_MARGIN (12) to it when
		/// checking whether the rectangle can hold the slider.
		/// </summary>
		private const int SLIDER_MIN_WIDTH = SLIDER_HEIGHT - 6;
		private const int SLIDER_MARGIN = 6;
		private const int SLIDER_DOUBLE_MARGIN = SLIDER_MARGIN * 2;
		/// <summary>
		/// Poll interval of the expiration loop in monitoringTitleTimeRangeExpirationAsync.
		/// </summary>
		private const int DELAY = 1000; //ms
		private const int START_OFFSET_MS = 500;
		private const int RANGE_INFLATE_MS = 500;
		private IDrawingArea _drawingArea;
		private bool _invalid;
		private bool _editMode;
		/// <summary>
		/// Hit-test tolerance in pixels; it is divided by bounds so it matches the rectangle's
		/// relative coordinates.
		/// </summary>
		private static readonly Vertex PIXELS_THRESHOLD = new(5, 5);
		private readonly RectangleFigure _rectangle;
		private readonly Slider _slider;
		private TitleColorizer _titleColorizer;
		private TitleTextFormat _commonTextFormat;
		private double _opacity;
		private TimeRange _sampleDuration;
		/// <summary>
		/// The expiration loop keeps running only while this array is non-empty.
		/// </summary>
		private string[] _currentTitles = Array.Empty<string>();
		private readonly Subject<TitleObject> _onSetTitlesRequested = new();
		public TitlesView()
		{
			IsFocusable = true;
			_rectangle = new RectangleFigure();
			_slider = new Slider {Min = 0, Max = 1};
			// The slider runs opposite to opacity: with Min 0 and Max 1, Opacity 0.3 gives slider
			// value 0.7, and the initial Opacity 0 gives 1.
			_slider.Value = _slider.Max - (Opacity - _slider.Min);
			_slider.IsVisible = EditMode;
			_slider.Cursor = Cursors.Default;
			_slider.ValueChanged += slider_ValueChanged;
			Controls.Add(_slider);
			SearchTextBackColor = Color.Yellow;

			// Disposed in order: the subject, its subscription, then the running monitor is
			// cancelled and the colorizer's bitmap is released.
			_cleanup = new CompositeDisposable(
				_onSetTitlesRequested,
				_onSetTitlesRequested.ObserveOnMain().Subscribe(setTitlesByRequest),
				Disposable.Create(() =>
				{
					cancelToken();
					_titleColorizer?.Dispose();
					_titleColorizer = null; // Отпускаем память
				})
			);
		}
		
		public event EventHandler<CancelDataEventArgs<ChainedMouseEventArgs>> BeforeMouseEvent;
		public IVideoData VideoData { get; set; }
		public Color SearchTextBackColor {get;set;}
		public string[] BeginWords { get; set; }
		public string[] EndWords { get; set; }
		public int SampleDurationInSeconds { get; set; }

		public Color ColorBackground {get; set;}
		/// <summary>
		/// Only an existing colorizer is updated here; createOrUpdateTitleColor copies SearchText
		/// into any colorizer it creates later.
		/// </summary>
		public string SearchText
		{
			get => _searchText;
			set
			{
				if (_searchText == value)
					return;
				
				_searchText = value;
				
				if (_titleColorizer != null)
				{
					_titleColorizer.SearchText = value;
					if (IsVisible)
						invalidateArea();
				}
			}
		}

		public Color BackColorOpacity => GetBackColorOpacity(ColorBackground);
		public Color SearchTextBackColorOpacity => GetBackColorOpacity(SearchTextBackColor);
		public bool EraseAfterEnd { get; set; }
		public bool EditMode
		{
			get => _editMode;
			set
			{
				_editMode = value;
				_slider.IsVisible = _editMode;
			}
		}
		
		public RectangleF Area
		{
			// Area is relative to bounds: a width of 0.5 on a 402 px wide control gives 200 px,
			// since bounds is ClientSize minus 2.
			get => _rectangle.State.Corrected;
			set
			{
				if (value == Area)
					return;

				_rectangle.State = value;
				invalidateArea();
				updateSlider();
				CallHelper.Call(AreaChanged, this);
			}
		}
		
		public EventHandler OpacityChanged;
		public double Opacity
		{
			get => _opacity;
			set
			{
				// Values equal to 6 digits are ignored, which also ends the round trip slider to
				// Opacity to slider.value.
				if (MathHelper.FloatCompare(_opacity, value, 6) == 0)
					return;
				
				_opacity = value;
				_slider.Value = _slider.Max - (value - _slider.Min);
				
				if (_titleColorizer != null)
				{
					// The colorizer is dropped and rebuilt through createOrUpdateTitleColor, which
					// creates a new one only when a text format is set and titles exist.
					_titleColorizer.Dispose();
					_titleColorizer = null;
					createOrUpdateTitleColor();
				}
				
				invalidateArea();
				
				CallHelper.Call(OpacityChanged, this);
			}
		}
		
		public double MaxOpacity
		{
			get => _slider.Max;
			set
			{
				// Only the slider range changes; the slider value is not recomputed from Opacity.
				_slider.Max = value;
				invalidateArea();
			}
		}
		public IVideoFrameDrawingArea DrawingArea { get; set; }
		public bool ShowTime { get; set; }
		
		/// <summary>
		/// Opacity becomes the alpha channel: 0.5 gives Math.Round(127.5) = 128.
		/// </summary>
		public Color GetBackColorOpacity(Color backColor) => Color.FromArgb((int)Math.Round(Opacity * 255), backColor);
		
		/// <summary>
		/// With no argument, null is queued and setTitlesByRequest clears all titles.
		/// </summary>
		public void SetTitles(TitleObject titleObject = null) => _onSetTitlesRequested.OnNext(titleObject);

		public EventHandler AreaChanged;

		public override void Dispose()
		{
			_cleanup.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Inverse of the mapping in the constructor: slider 0.7 with Min 0 and Max 1 sets Opacity
		/// to 0.3.
		/// </summary>
		private void slider_ValueChanged(object sender, EventArgs e) => Opacity = _slider.Max - (_slider.Value - _slider.Min);

		protected override void CreateAreas(IGraphics graphics)
		{
			base.CreateAreas(graphics);
			// InvalidateLayout leads to PerformLayout, which flags the new area for its first
			// paint.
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

		/// <summary>
		/// Several invalidations between passes collapse into one repaint.
		/// </summary>
		protected override void CheckAreas(IGraphics graphics)
		{
			base.CheckAreas(graphics);
			
			if (_invalid)
			{
				updateArea();
				_invalid = false;
			}
        }

		private void invalidateArea() => _invalid = true;

		private void updateArea()
        {
            _drawingArea.Bounds = ClientRectangleF;
			
			using var graphics = _drawingArea.GetGraphics();
			
			// SourceCopy makes the transparent fill replace the old pixels instead of blending
			// with them, so the area is fully cleared.
			graphics.CompositingMode = global::System.Drawing.Drawing2D.CompositingMode.SourceCopy;
			graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 0, 0, 0)), ClientRectangleF);

			if (EditMode)
			{
				drawFrame(_rectangle, graphics, bounds, BackColorOpacity);
			}
			else if (_titleColorizer != null)
			{
				// Располагаем битмап по центру заданной области
				RectangleF rect = _rectangle.State.Corrected * bounds;
				// Centres the bitmap in the rectangle: a 200 px wide rectangle and a 180 px bitmap
				// give X = Left + 10; a larger bitmap gives a negative offset.
				rect.X = rect.Left + ((rect.Width - _titleColorizer.Bitmap.Width) / 2f);
				rect.Y = rect.Top + ((rect.Height - _titleColorizer.Bitmap.Height) / 2f);
				
				graphics.DrawImageUnscaled(_titleColorizer.Bitmap, new Point((int)Math.Round(rect.Left), (int)Math.Round(rect.Top)));
			}
        }
		
		/// <summary>
		/// Fills the rectangle with the given color, outlines it with a 3 px red pen and marks each
		/// corner with a 4 by 4 handle.
		/// </summary>
		private static void drawFrame(RectangleFigure figure, Graphics g, Box bounds, Color color)
		{
			Rectangle rectangle = ((RectangleF)(figure.State.Corrected * bounds)).ToRectangle();
			g.FillRectangle(new SolidBrush(color), rectangle);
			var pen = new Pen(Color.Red, 3);
			g.DrawRectangle(pen, rectangle);
			drawPoint(g, pen, rectangle.Left, rectangle.Top);
			drawPoint(g, pen, rectangle.Right, rectangle.Top);
			drawPoint(g, pen, rectangle.Left, rectangle.Bottom);
			drawPoint(g, pen, rectangle.Right, rectangle.Bottom);
		}

		private static void drawPoint(Graphics g, Pen pen, int x, int y)
		{
			g.DrawRectangle(pen, x - 2, y - 2, 4, 4);
		}

		/// <summary>
		/// Pixel box from the origin used to convert between mouse pixels and the rectangle's
		/// relative coordinates.
		/// </summary>
		private Box bounds => Box.FromPointAndSize(new Vertex(), new Vertex(ClientSize.Width - 2, ClientSize.Height - 2));

		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			// Handlers of BeforeMouseEvent can cancel the event, and then even the base handling
			// is skipped.
			if (isMouseEventCanceled(e))
				return;
			
			base.OnMouseDown(e);

			if (!EditMode)
				return;
			
			// Capture keeps mouse moves arriving while the user drags outside the control.
			Capture = true;
			_rectangle.BeginChange((Vertex)e.Location / bounds, PIXELS_THRESHOLD / bounds);
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			if (isMouseEventCanceled(e))
				return;
			
			base.OnMouseMove(e);

			if (!EditMode)
				return;

			// Without a drag in progress the move only updates the resize cursor.
			if (_rectangle.IsChanging)
			{
				_rectangle.Change((Vertex)e.Location / bounds);
				invalidateArea();
				updateSlider();
				CallHelper.Call(AreaChanged, this);
			}
			
			updateCursor(e.Location);
		}

		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			if (isMouseEventCanceled(e))
				return;
			
			base.OnMouseUp(e);

			if (!EditMode)
				return;

			Capture = false;
			
			if (!_rectangle.IsChanging) return;

			// The drag is committed, then the frame is repainted and the cursor updated for the
			// final position.
			_rectangle.EndChange(true);
			invalidateArea();
			updateCursor(e.Location);
		}
		
		/// <summary>
		/// Task.Delay throws when the token is cancelled, ending the loop; it also ends once
		/// _currentTitles is empty. SetTitles is safe to call here because it only queues to the
		/// subject.
		/// </summary>
		private async Task monitoringTitleTimeRangeExpirationAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested && !_currentTitles.IsNullOrEmpty())
            {
                if (isTitleTimeRangeExpired(_sampleDuration))
                    SetTitles();

                await Task.Delay(DELAY, token);
            }
        }

        private void updateCursor(Vertex mouseLocation)
		{
			// The cursor is looked up from the direction the rectangle would move or resize at
			// that point.
			Cursor = FigureCursors.ByMoveDirection[_rectangle.GetMoveDirection(mouseLocation / bounds, PIXELS_THRESHOLD / bounds)];
		}
		
		private void updateSlider()
		{
			RectangleF rectangle = _rectangle.State.Corrected * bounds;
			// The slider fits only when the rectangle is wider than 32 px and taller than 38 px;
			// it then sits along the top edge with a 6 px margin.
			bool hasEnoughSpace = rectangle.Width > SLIDER_MIN_WIDTH + SLIDER_DOUBLE_MARGIN &&
								  rectangle.Height > SLIDER_HEIGHT + SLIDER_DOUBLE_MARGIN;
				
			_slider.IsVisible = hasEnoughSpace && EditMode;
			
			if (hasEnoughSpace)
				_slider.BoundsF = new RectangleF(rectangle.Left + SLIDER_MARGIN, rectangle.Top + SLIDER_MARGIN, rectangle.Width - SLIDER_DOUBLE_MARGIN, SLIDER_HEIGHT);
		}

		private void setTitlesByRequest(TitleObject titleObject = null)
        {
			// Stops the previous expiration loop before the new state replaces it.
			cancelToken();
			
			// A null object or a range already outside the video time clears every piece of state
			// and the bitmap.
			if (titleObject == null || isTitleTimeRangeExpired(new TimeRange(titleObject.BeginDateTime, titleObject.EndDateTime)))
			{
				_sampleDuration = TimeRange.Empty;
				_currentTitles = Array.Empty<string>();
				_titleColorizer?.Dispose();
				_titleColorizer = null; // Отпускаем память
				_commonTextFormat = default;
					
				if (IsVisible)
					invalidateArea();
			}
			else
			{
				// A new format may change Opacity and Area, which rebuilds the colorizer and moves
				// the rectangle.
				setTextFormat(titleObject.TextFormat);
				_sampleDuration = new TimeRange(titleObject.BeginDateTime, titleObject.EndDateTime);
			
				_currentTitles = titleObject.Titles.SelectMany(textBlock =>
				{
					var rows = textBlock.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
					// Splitting leaves an empty last row when the text ends in a line break;
					// a single empty row is kept.
					if (rows.Length > 1 && rows.Last() == string.Empty)
						rows = rows.Take(rows.Length - 1).ToArray(); // Удаляем последний сиротливый перенос
                    
					// With ShowTime, the first row of each block gets the local time and the other
					// rows a tab indent: "a\nb\n" becomes "[time] a" and "\t b".
					if (!ShowTime) return rows;

					var timestamp = textBlock.Timestamp.ToLocalTime();
					var time = timestamp.ToString("yyyy-MM-dd HH-mm-ss.fff");
					return rows.Take(1).Select(row => $"[{time}] {row}")
						.Concat(rows.Skip(1).Select(row => "\t " + row)).ToArray();
				}).ToArray();
            
				// Scans from the end and keeps rows from the last one containing any begin word;
				// if none matches, all rows stay.
				for (var i = _currentTitles.Length - 1; i > -1; i--)
				{
					var titleRow = _currentTitles[i];
					if (BeginWords.Any(word => titleRow.IndexOf(word, StringComparison.CurrentCultureIgnoreCase) >= 0))
					{
						_currentTitles = _currentTitles.Skip(i).ToArray(); // Отрезаем данные до найденного начального слова
						break;
					}
				}

				if (EraseAfterEnd)
				{
					// Drops everything up to and including the last row with an end word; if that
					// is the last row, no titles remain.
					for (var i = _currentTitles.Length - 1; i > -1; i--)
					{
						var titleRow = _currentTitles[i];
						if (EndWords.Any(word => titleRow.IndexOf(word, StringComparison.CurrentCultureIgnoreCase) >= 0))
						{
							_currentTitles = _currentTitles.Skip(i + 1 /* после найденного тайтла */).ToArray();
							break;
						}
					}
				}
            
				createOrUpdateTitleColor();
            
				// A fresh token source per request lets cancelToken stop exactly this monitor.
				_cancellationTokenSource = new CancellationTokenSource();
				var token = _cancellationTokenSource.Token;
            
				Task.Run(() => monitoringTitleTimeRangeExpirationAsync(token), token);
			}
		}

		protected override void OnSizeChanged()
		{
			createOrUpdateTitleColor();
		}

		private void createOrUpdateTitleColor()
		{
			// The colorizer's bitmap must match the rectangle's pixel size, so a size change
			// disposes it and a new one is built.
			RectangleF rect = _rectangle.State.Corrected * bounds;
			var size = rect.Size.ToSize();
			
			if (_titleColorizer != null && size != _titleColorizer.Bitmap.Size)
			{
				_titleColorizer.Dispose();
				_titleColorizer = null;
			}
			
			if (_commonTextFormat != default  && _titleColorizer == null && _currentTitles.Any())
			{
				_titleColorizer = new TitleColorizer(size, this)
				{
					SearchText = SearchText
				};
			}

			if (_titleColorizer == null)
				return;
			
			// Repaints only when the colorizer reports that the rendered titles changed.
			var changed = _titleColorizer.SetTitles(_currentTitles, _commonTextFormat);
			
			if (IsVisible && changed)
				invalidateArea();

			_titleColorizer.Visible = IsVisible;
		}

		private void setTextFormat(TitleTextFormat textFormat)
		{
			// An equal format returns early, so repeated requests keep Opacity and Area as they
			// are, including edits made in edit mode.
			if(_commonTextFormat.Equals(textFormat))
				return;

			_commonTextFormat = textFormat;
			Opacity = _commonTextFormat.Opacity;
			Area = _commonTextFormat.Area;
		}

		private bool isMouseEventCanceled(ChainedMouseEventArgs e)
		{
			CancelDataEventArgs<ChainedMouseEventArgs> args = new(e);
			CallHelper.Call(BeforeMouseEvent, this, args);
			return args.Cancel;
		}
		
		/// <summary>
		/// An empty range never expires. The window starts 500 ms before Begin and ends at the
		/// later of End and Begin plus SampleDurationInSeconds: begin 10:00:00, end 10:00:02 and 5
		/// s give 09:59:59.5 to 10:00:05, checked with a 500 ms inflation. Without VideoData the
		/// current UTC time is used.
		/// </summary>
		private bool isTitleTimeRangeExpired(TimeRange sampleDuration)
		{
			if (sampleDuration.IsEmpty())
				return false;
			
			var videoTime = VideoData?.LastRenderedFrameTime ?? DateTime.UtcNow;
			// Небольшое поправление диапазона тайтлов, добавим недостающие 500 мс, которых иногда не хватает
			var titlesTimeRange = new TimeRange(
				sampleDuration.Begin.AddMilliseconds(-START_OFFSET_MS),
				MathHelper.Max(sampleDuration.End, sampleDuration.Begin.AddSeconds(SampleDurationInSeconds)));

			return !titlesTimeRange.IsInRange(videoTime, RANGE_INFLATE_MS);
        }
		
        private string _searchText;
        
		private CancellationTokenSource _cancellationTokenSource;
		private readonly CompositeDisposable _cleanup;

        /// <summary>
        /// Safe to call repeatedly; the source is cleared after it is cancelled and disposed.
        /// </summary>
        private void cancelToken()
        {
            if (_cancellationTokenSource == null)
	            return;

            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }
        
        
		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();
			// Showing or hiding the view forces a repaint on the next pass.
			invalidateArea();
		}
		
		/// <summary>
		/// Explicit implementation that forwards to the control's own Padding.
		/// </summary>
		Padding ILayoutItem.Padding
		{
			get => Padding;
			set => Padding = value;
		}
	}
}
