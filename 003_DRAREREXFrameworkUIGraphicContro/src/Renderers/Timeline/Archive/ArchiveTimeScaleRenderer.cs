/*
 * Draws an archive time scale with OpenGL: tick marks and text labels for its time points, a tiled
 * day or night background for each segment, and an icon in each segment's corner. DrawBackground
 * records the tiled background into a GL display list and hands it to ExecuteCallList together
 * with a staleness flag and the size the list was built for. The list is only recompiled when that
 * call returns false. Draw first checks whether the label font changed, then draws lines, labels
 * and icons. The icon ids and background images are refreshed only inside DrawBackground's compile
 * path, and only after InvalidateStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Point = System.Drawing.Point;
using ListMode = OpenTK.Graphics.OpenGL.ListMode;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline.Archive
{
  public class ArchiveTimeScaleRenderer : GraphicControlRenderer, IArchiveTimeScaleRenderer
  {
    #region Private fields
    private const int TIME_POINT_X = 0;
    /// <summary>
    /// Icons sit one pixel below the top edge of their segment.
    /// </summary>
    private const int ICON_Y_OFFSET = 1;
    /// <summary>
    /// Tick length for time points that have a label; TIME_POINT_WIDTH_SMALL is used for unlabeled
    /// ones.
    /// </summary>
    private const int TIME_POINT_WIDTH = 10;
    private const int TIME_POINT_WIDTH_SMALL = 5;
    /// <summary>
    /// Horizontal position at which label text starts.
    /// </summary>
    private const int TIME_POINT_TEXT_SHIFT = 5;

    private Bitmap _imageDayBackground;
    private Bitmap _imageNightBackground;

    /// <summary>
    /// Created on first use by the properties below, which call CreateTexture.
    /// </summary>
    private ITexture _textureNightBackgroundImage;
    private ITexture _textureDayBackgroundImage;
    private int _textureNightBackgroundIconId;
    private int _textureDayBackgroundIconId;

    private readonly ImageList _backgroundImageList;

    private DRAREREX.Framework.UI.Utility.FontParams _timePointFontParams;

    /// <summary>
    /// -1 means no display list exists yet. It is passed to GetCallList, and the returned id is
    /// stored back here.
    /// </summary>
    private int _glDrawBackgroundCallList;

    /// <summary>
    /// The scale size the display list was compiled for. It is passed to ExecuteCallList on later
    /// calls.
    /// </summary>
    private Size _glDrawBackgroundCallListCachedSize;

    private bool _shouldDrawBackgroundCallListBeUpdated;
    /// <summary>
    /// Set only by InvalidateStyle and cleared by checkBackgroundImages. It starts false, so images
    /// and icons load only after InvalidateStyle has been called.
    /// </summary>
    private bool _shouldImagesBeUpdated;
    #endregion

    #region Properties
    private ITexture textureNightBackgroundImage
    {
      get { return _textureNightBackgroundImage ?? (_textureNightBackgroundImage = CreateTexture()); }
    }

    private ITexture textureDayBackgroundImage
    {
      get { return _textureDayBackgroundImage ?? (_textureDayBackgroundImage = CreateTexture()); }
    }
    #endregion

    #region Constructor
    public ArchiveTimeScaleRenderer()
    {
      _backgroundImageList = new ImageList();
      AddDisposable(_backgroundImageList);

      _glDrawBackgroundCallList = -1;
      _shouldDrawBackgroundCallListBeUpdated = true;
    }
    #endregion

    #region Public functions

    public void Draw(IArchiveTimeScale timeScale)
    {
      if (IsDisposed)
        return;

      Guard.ArgumentNotNull(timeScale, "timeScale");

      // Must run before drawTimeScaleLabels, so that labels evicted after a font change are
      // rebuilt with the new font during this same call.
      checkStyleAndUpdateTextureLists(timeScale);

      drawTimeScaleLines(timeScale);
      drawTimeScaleLabels(timeScale);
      drawBackgroundIcons(timeScale);
    }

    public void DrawBackground(IArchiveTimeScale timeScale)
    {
      if (IsDisposed)
        return;

      Guard.ArgumentNotNull(timeScale, "timeScale");

      // When ExecuteCallList returns true, the previously compiled list is considered current and
      // nothing is rebuilt.
      _glDrawBackgroundCallList = GetCallList(_glDrawBackgroundCallList);
      if (ExecuteCallList(timeScale, _shouldDrawBackgroundCallListBeUpdated, _glDrawBackgroundCallListCachedSize, _glDrawBackgroundCallList))
        return;
      // Background images are refreshed only here, right before compilation, so a style change
      // takes effect once the list is next rebuilt.
      checkBackgroundStyleAndUpdateTextureLists(timeScale);
      // In Compile mode the GL calls up to EndList are recorded into the list rather than executed
      // immediately.
      GL.NewList(_glDrawBackgroundCallList, ListMode.Compile);
      GL.Color3(Color.White);

      foreach (var segment in timeScale.BackgroundSegmentCollection)
        getSegmentBackgroundTexture(segment.Type).DrawTiled(segment.Bounds);

      GL.EndList();

      _glDrawBackgroundCallListCachedSize = timeScale.Size;
      _shouldDrawBackgroundCallListBeUpdated = false;
    }
    #endregion

    #region Protected
    public override void Dispose()
    {
      if (IsDisposed)
        return;

      // The display list is released before base disposal, and the id is reset so no stale id
      // remains.
      OpenGLHelper.DeleteCallList(_glDrawBackgroundCallList);
      _glDrawBackgroundCallList = -1;

      base.Dispose();
    }

    public void InvalidateTrackCache()
    {
      _shouldDrawBackgroundCallListBeUpdated = true;
    }

    public override void InvalidateStyle()
    {
      _shouldImagesBeUpdated = true;
      base.InvalidateStyle();
    }
    #endregion

    #region Private functions

    private int getSegmentIconTexture(ScaleBackgroundType scaleBackgroundType)
    {
      return scaleBackgroundType == ScaleBackgroundType.Light ? _textureDayBackgroundIconId : _textureNightBackgroundIconId;
    }

    private ITexture getSegmentBackgroundTexture(ScaleBackgroundType scaleBackgroundType)
    {
      return scaleBackgroundType == ScaleBackgroundType.Light ? textureDayBackgroundImage : textureNightBackgroundImage;
    }

    private static void drawTimeScaleLines(IArchiveTimeScale timeScale)
    {
      // Texturing is turned off so the lines draw in the flat style color. It is turned back on
      // afterwards only if it was on before.
      var isTextureEnabled = GL.IsEnabled(EnableCap.Texture2D);
      if (isTextureEnabled) GL.Disable(EnableCap.Texture2D);

      GL.Color3(timeScale.Style.TimePointsColor);
      GL.LineWidth(1);

      GL.Begin(PrimitiveType.Lines);
      foreach (var pair in timeScale.TimePoints)
      {
        // An empty label gives a 5-pixel tick, and any other value gives a 10-pixel tick. For
        // example, a point at y=120 with a label runs from (0,120) to (10,120). A null value takes
        // the long-tick branch but gets no label text.
        if (pair.Value == string.Empty)
        {
          GL.Vertex2(TIME_POINT_X, pair.Key);
          GL.Vertex2(TIME_POINT_WIDTH_SMALL, pair.Key);
        }
        else
        {
          GL.Vertex2(TIME_POINT_X, pair.Key);
          GL.Vertex2(TIME_POINT_WIDTH, pair.Key);
        }
      }

      // Line on the left
      GL.Vertex2(timeScale.ScaleBounds.Left + 1, timeScale.ScaleBounds.Top);
      GL.Vertex2(timeScale.ScaleBounds.Left + 1, timeScale.ScaleBounds.Bottom);

      GL.End();

      if (isTextureEnabled) GL.Enable(EnableCap.Texture2D);
    }

    private void drawTimeScaleLabels(IArchiveTimeScale timeScale)
    {
      GL.Color4(_timePointFontParams.Color);
      foreach (var pair in timeScale.TimePoints)
      {
        if (!string.IsNullOrEmpty(pair.Value))
        {
          //try to get scaletexture from collection, in case its not in collection we create it
          ITexture labelTexture;
          // Label textures are cached per text through getTextureKey, so a text is rendered into a
          // bitmap only once until it is evicted.
          if(!tryGetTimePointTexture(pair.Value, out labelTexture))
          {
            labelTexture = CreateTextureByName(getTextureKey(pair.Value), true);
            using (IBitmapWrapper textImage = TextureManager.CreateTextImage(pair.Value, _timePointFontParams.ThemeFont, TextFormatFlags.EndEllipsis, GlobalizationUtils.IsKorean()))
            {
              labelTexture.LoadImage(textImage, false);
            }
          }

          // The label's bottom edge sits on the tick. With Key 120 and image height 14, the label
          // spans y 106 to 120, starting at x 5.
          var textureBounds = new Point(TIME_POINT_TEXT_SHIFT, (int)Math.Round(pair.Key - labelTexture.OriginalImageSize.Height));
          labelTexture.Draw(new Rectangle(textureBounds, labelTexture.OriginalImageSize));
        }
      }
    }

    private bool tryGetTimePointTexture(string timePointValue, out ITexture texture)
    {
      return TryGetTexture(getTextureKey(timePointValue), out texture);
    }

    private string getTextureKey(string timePointValue)
    {
      // Keys are built from the text plus an owner tag, so equal texts share one cached texture.
      return "[val:" + timePointValue + "][owner:ArchiveTimeScaleRenderer]";
    }

    private void drawBackgroundIcons(IArchiveTimeScale timeScale)
    {
      // A lone segment with ShiftNumber -1 gets no icon.
      if (timeScale.BackgroundSegmentCollection.Count == 1)
      {
        if (timeScale.BackgroundSegmentCollection[0].ShiftNumber == -1)
          return;
      }

      GL.Color3(Color.White);
      _backgroundImageList.Bind();
      foreach (var segment in timeScale.BackgroundSegmentCollection)
        drawBackgroundSegmentIcon(segment.Bounds, getSegmentIconTexture(segment.Type));
    }

    private void drawBackgroundSegmentIcon(Rectangle segmentBounds, int textureIconId)
    {
      Rectangle iconBounds = getIconBounds(segmentBounds, _backgroundImageList.GetImageSize(textureIconId));
      if (iconBounds == Rectangle.Empty)
        return;
      _backgroundImageList.Draw(textureIconId, iconBounds);
    }

    private static Rectangle getIconBounds(Rectangle segmentBounds, Size textureIconSize)
    {
      Rectangle result = Rectangle.Empty;
      // An icon is placed only if the segment is strictly wider and taller than it. A 100x30
      // segment with a 16x16 icon puts the icon at Right-16, Top+1. Otherwise Empty is returned
      // and the icon is skipped.
      if (segmentBounds.Width > textureIconSize.Width && segmentBounds.Height > textureIconSize.Height)
        result = new Rectangle(segmentBounds.Right - textureIconSize.Width, segmentBounds.Top + ICON_Y_OFFSET, textureIconSize.Width, textureIconSize.Height);
      return result;
    }

    private void checkStyleAndUpdateTextureLists(IArchiveTimeScale timeScale)
    {
      DRAREREX.Framework.UI.Utility.FontParams currentFontParams = timeScale.Style.TimePointFontParams.GetFontParams();

      // If the font params are unchanged, the cached label textures stay valid.
      if (currentFontParams == _timePointFontParams)
        return;

      _timePointFontParams = currentFontParams;
      //update text textures
      foreach (var pair in timeScale.TimePoints)
      {
        var timePointValue = pair.Value;
        if (timePointValue.IsNullOrEmpty())
          continue;

        ITexture labelTexture;
        if (!tryGetTimePointTexture(timePointValue, out labelTexture))
          continue;

        // Only textures for the current time points are removed. drawTimeScaleLabels recreates
        // them on demand with the new font.
        TextureManager.Remove(labelTexture);
      }
    }

    private void checkBackgroundStyleAndUpdateTextureLists(IArchiveTimeScale timeScale)
    {
      checkBackgroundImages(timeScale);
    }

    private void checkBackgroundImages(IArchiveTimeScale timeScale)
    {
      if (IsDisposed || !_shouldImagesBeUpdated)
        return;

      // The comparison is by reference, so a new Bitmap instance triggers a reload, but the same
      // instance edited in place does not.
      if (!ReferenceEquals(_imageDayBackground, timeScale.Style.DayBackgroundImage))
      {
        _imageDayBackground = timeScale.Style.DayBackgroundImage;
        textureDayBackgroundImage.LoadImage(_imageDayBackground, true);
      }

      if (!ReferenceEquals(_imageNightBackground, timeScale.Style.NightBackgroundImage))
      {
        _imageNightBackground = timeScale.Style.NightBackgroundImage;
        textureNightBackgroundImage.LoadImage(_imageNightBackground, true);
      }

      // The icon list is rebuilt from scratch, so the ids are reassigned on every refresh.
      _backgroundImageList.Clear();
      _backgroundImageList.Bind();
      _textureDayBackgroundIconId = _backgroundImageList.Add(timeScale.Style.DayIcon);
      _textureNightBackgroundIconId = _backgroundImageList.Add(timeScale.Style.NightIcon);

      _shouldImagesBeUpdated = false;
      InvalidateTrackCache();
    }

    #endregion
  }
}
