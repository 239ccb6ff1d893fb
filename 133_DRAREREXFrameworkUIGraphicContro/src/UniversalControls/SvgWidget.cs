using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.Utility.Portability;
using Svg;
using CollectionExtensions = DRAREREX.Framework.Utility.CollectionExtensions;
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	/// <summary>
	/// Widget that loads an SVG resource by name, sizes itself to the document's dimensions times
	/// Scale and the Clip fractions, and paints it into a single drawing area. Setting Image, Scale
	/// or Clip updates FixedSize and marks the widget invalid. Rasterising happens later in
	/// CheckAreas, and only while the widget is invalidated and the original size is non-empty.
	/// Drawing clears the area to transparent, scales it, and shifts the bitmap so the Clip's
	/// top-left corner lands at the origin.
	/// </summary>
	public class SvgWidget : UniversalWidget
	{
		private string _imageName;
		protected SvgDocument Document;
		private SizeF _originalSize;
		private IDrawingArea _drawingArea;
		/// <summary>
		/// Starts true so the first CheckAreas after a document loads draws it.
		/// </summary>
		private bool _invalidated = true;

		private double _scale = 1;
		/// <summary>
		/// Fractions of the document size: X and Y shift the image, Width and Height scale the
		/// widget size.
		/// </summary>
		private RectangleF _clip = Box.NORMALIZED;

		public SvgWidget(string image="")
		{
			Image = image;
		}

		public string Image
		{
			get { return _imageName; }
			set
			{
				if (_imageName == value)
					return;
				_imageName = value;
				// The document is cleared first, so a failed or empty load leaves no document to
				// draw.
				Document = null;
				if (!_imageName.IsNullOrEmpty())
				{
					Document = OpenSvgDocument(value);
					if (Document != null)
					{
						// Elements are adjusted before the dimensions are read and the size is
						// updated.
						PrepareSvgElementsIfNeeded();
						_originalSize = Document.GetDimensions();
						updateSize();
					}
				}

				Invalidate();
			}
		}

		protected virtual SvgDocument OpenSvgDocument(string value)
		{
			return ServiceLocator.GetInstance<IResourceManager>().GetCustomResource(value, SvgDocument.Open<SvgDocument>) as SvgDocument;
		}

		public override void Dispose()
		{
			Document = null;
			base.Dispose();
		}
		protected virtual void PrepareSvgElementsIfNeeded()
		{
			// Only under Unix are circle elements forced to full opacity.
			if (!PortabilityUtils.IsRunUnderUnix)
				return;
			disableCircleOpacity(Document);
		}
		private static void disableCircleOpacity(SvgElement root)
		{
			root.Traverse(next => next.Children).ForEach(element =>
			{
				if (element is SvgCircle)
					element.Opacity = 1;
			});
		}
		public double Scale
		{
			get { return _scale; }
			set
			{
				if (MathHelper.DoubleEqual(_scale, value))
					return;

				_scale = value;

				updateSize();
			}
		}

		public RectangleF Clip
		{
			get { return _clip; }
			set
			{
				if (_clip == value)
					return;

				_clip = value;

				updateSize();
			}
		}

		protected override void CreateAreas(IGraphics graphics)
		{
			_drawingArea = graphics.CreateArea<IDrawingArea>();
			Areas.Add(_drawingArea);
		}

		protected override void CheckAreas(IGraphics graphics)
		{
			base.CheckAreas(graphics);
			// Skips drawing when nothing changed or no size is known; in the latter case the flag
			// stays set for a later pass.
			if (!(_invalidated && !_originalSize.IsEmpty))
				return;

			draw();

			_invalidated = false;
		}

		/// <summary>
		/// The key handed to TextureManager with the document; subclasses can override it to tell
		/// variants of one image apart.
		/// </summary>
		protected virtual string GetImageKey()
		{
			return Image;
		}

		private void draw()
		{
			// Bounds are updated even when there is no document to draw.
			_drawingArea.Bounds = ClientRectangleF;

			if (Document == null)
				return;

			// Dimensions are rounded to whole pixels for the raster request.
			var docSize = new Size((int)Math.Round(_originalSize.Width), (int)Math.Round(_originalSize.Height));

			var image = TextureManager.CreateSvgImage(GetImageKey(), Document, docSize.Width, docSize.Height);

			if (image.IsNullOrEmpty())
				return;

			try
			{
				using (var g = _drawingArea.GetGraphics())
				{
					// SourceCopy with the fully transparent brush wipes earlier pixels; SourceOver
					// is then restored so the image blends normally.
					g.CompositingMode = CompositingMode.SourceCopy;
					g.FillRectangle(_rectangleBrush, ClientRectangleF);
					g.CompositingMode = CompositingMode.SourceOver;
					g.SmoothingMode = SmoothingMode.HighQuality;
					g.ScaleTransform((float)_scale, (float)_scale);
					// The offset is in unscaled units because the scale transform is already set;
					// example: Clip.X 0.5 on a 200-wide document shifts the bitmap 100.5 left.
					g.DrawImage(image.Bitmap, new PointF(-0.5f - (_clip.X * _originalSize.Width), -0.5f - (_clip.Y * _originalSize.Height)));
				}
			}
			catch (Exception exception)
			{
				// Errors are logged and not rethrown, and CheckAreas still clears the invalidated
				// flag afterwards.
				Log.Error(exception, "");
			}
		}

		private void updateSize()
		{
			// Example: a 200x100 document at scale 1.5 with a clip of 0.5 by 1 gives a fixed size
			// of 150x150.
			FixedSize = new Size((int)Math.Round(_originalSize.Width * _scale * _clip.Width), (int)Math.Round(_originalSize.Height * _scale * _clip.Height));
			Invalidate();
		}

		public override void Invalidate()
		{
			// The flag must be set so the next CheckAreas redraws.
			_invalidated = true;
			base.Invalidate();
		}

		/// <summary>
		/// Alpha 0, so filling with it under SourceCopy makes the area transparent.
		/// </summary>
		static readonly SolidBrush _rectangleBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0));
	}
}
