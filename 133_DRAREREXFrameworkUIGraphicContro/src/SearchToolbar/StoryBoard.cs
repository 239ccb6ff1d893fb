/*
 * A widget that keeps a scrollable strip of video-fragment thumbnails chosen for export.
 * UpdateSelection builds one pending "selection" thumbnail at the front of the strip, gives it its
 * own copy of a texture, and shows an add button over it. Clicking that button copies the
 * selection into a permanent thumbnail, places it by fragment position, stores its camera data in
 * ResultCameras and drops the selection. Permanent thumbnails raise ThumbnailClick with their
 * camera data and range, and their delete button removes them and frees their texture.
 * IsAnyThumbnailChanged and ResultCamerasChanged report these changes to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.SearchToolbar
{
  /// <summary>
  /// Представляет собой группу стандартных элементов Storyboard
  /// </summary>
  public class StoryBoard : Widget.Widget, IStoryBoard
  {
    /// <summary>
    /// Событие изменения наличия раскадровок
    /// </summary>
    public event EventHandler IsAnyThumbnailChanged;
    /// <summary>
    /// Набор раскадровок
    /// </summary>
    public readonly IDictionary<StoryBoardFragmentThumbnail, CameraForExport> ResultCameras = new Dictionary<StoryBoardFragmentThumbnail, CameraForExport>();

    /// <summary>
    /// Наличие видеоклипов
    /// </summary>
    public bool IsAnyThumbnail => ResultCameras.Count > 0 || _selectionThumbnail != null;

    /// <summary>
    /// Skin identifiers handed to the factory for the bottom border, the add overlay's background
    /// and button, and the result panel.
    /// </summary>
    public const string BOTTOM_BORDER_SKIN_ID = "{30867C5E-AF6A-45A2-83C5-8BC001F12703}";
    public const string ADD_BACK_SKIN_ID      = "{5DEF8155-EF80-4FE5-8C4D-B15DC280E998}";
    public const string ADD_BUTTON_SKIN_ID    = "{565B1F60-9E81-4C3F-8908-10120C77CA01}";
    public const string RESULT_SCROLL_PANEL_SKIN_ID = "{1B1AE756-EF2E-4C8B-BACE-85A8CB06FAD9}";
    private readonly IUIControlsFactory _factory;
    private readonly IImageBox _addThumbnailBack;
    private readonly ISimpleButton _addThumbnailButton;
    private readonly IScrollPanel _panelResult;
    /// <summary>
    /// The pending thumbnail that has not been added yet; null when there is none, and
    /// IsAnyThumbnail counts it.
    /// </summary>
    private StoryBoardFragmentThumbnail _selectionThumbnail;
    /// <summary>
    /// Camera data for the pending thumbnail, copied into ResultCameras when the add button is
    /// clicked.
    /// </summary>
    private CameraForExport _selectionCamera;

    /// <summary>
    /// Конструктор раскадровки
    /// </summary>
    public StoryBoard(string skinId, IGraphicControlRenderer renderer, IUIControlsFactory factory)
      : base(skinId, renderer, factory.LayerFactory)
    {
      var springLayout = new SpringLayout();
      Layout = springLayout;

      _factory = factory;

      var border = factory.CreateImageBox(BOTTOM_BORDER_SKIN_ID);
      // Both edges are offset from this widget's bottom edge (-21 and -19), which makes the border
      // a strip two units tall just above the bottom.
      springLayout.SetConstraint(Edge.Top, border,  -21, Edge.Bottom, this);
      springLayout.SetConstraint(Edge.Bottom, border, -19, Edge.Bottom, this);
      springLayout.SetConstraint(Edge.Right, border, 0, Edge.Right, this);
      springLayout.SetConstraint(Edge.Left, border, 0, Edge.Left, this);
      Controls.Add(border);
      
      // The result panel fills the whole widget and holds the thumbnails and the add overlay, so
      // they all scroll together.
      _panelResult = factory.CreateScrollPanelWithBar(RESULT_SCROLL_PANEL_SKIN_ID);
      springLayout.SetConstraint(Edge.Top, _panelResult, 0, Edge.Top, this);
      springLayout.SetConstraint(Edge.Bottom, _panelResult, 0, Edge.Bottom, this);
      springLayout.SetConstraint(Edge.Right, _panelResult, 0, Edge.Right, this);
      springLayout.SetConstraint(Edge.Left, _panelResult, 0, Edge.Left, this);
      Controls.Add(_panelResult);
      
      // The overlay background stays hidden until a selection exists, and showAddThumbnail then
      // gives it the selection's bounds.
      _addThumbnailBack = factory.CreateImageBox(ADD_BACK_SKIN_ID);
      _addThumbnailBack.IsVisible = false;
      _panelResult.Controls.Add(_addThumbnailBack);
      
      // The button is centred on the overlay background through the panel's layout, which is cast
      // to SpringLayout. If that layout were another type, the cast would give null and the call
      // would throw.
      _addThumbnailButton = factory.CreateSimpleButton(ADD_BUTTON_SKIN_ID);
      _addThumbnailButton.IsVisible = false;
      _addThumbnailButton.Click += addThumbnailButton_Click;
      _panelResult.Controls.Add(_addThumbnailButton);
      (_panelResult.Layout as SpringLayout).SetConstraint(Edge.VerticalCenter, _addThumbnailButton, 0, Edge.VerticalCenter, _addThumbnailBack);
      (_panelResult.Layout as SpringLayout).SetConstraint(Edge.HorizontalCenter, _addThumbnailButton, 0, Edge.HorizontalCenter, _addThumbnailBack);
    }

    /// <summary>
    /// Очищает выделение
    /// </summary>
    public void RemoveSelection()
    {
      // The selection's texture is a copy made by freezeTexture, so it is handed back to
      // TextureManager before the thumbnail is disposed.
      if (_selectionThumbnail != null)
      {
        _panelResult.Remove(_selectionThumbnail);
        if (_selectionThumbnail.Texture != null)
        {
          TextureManager.Remove(_selectionThumbnail.Texture);
        }
        _selectionThumbnail.Dispose();
      }

      // The overlay is hidden, and the event is raised even when no selection existed.
      _addThumbnailBack.IsVisible = false;
      _addThumbnailButton.IsVisible = false;

      _selectionThumbnail = null;
      IsAnyThumbnailChanged.Call(this);
    }

    /// <summary>
    /// Returns true only when a new selection thumbnail was created and put at the front of the
    /// panel.
    /// </summary>
    private bool createSelectionThumbnail(TimeRange selection, ICameraAdapter camera)
    {
      // Clearing first means at most one selection exists, and the search below cannot match the
      // old selection.
      RemoveSelection();
      // A match needs the same start position and the very same camera object. A match is
      // highlighted instead of being duplicated.
      var exist = _panelResult.FindControl(
                                           o =>
                                           {
                                             var thumb = o as StoryBoardFragmentThumbnail;
                                             return thumb != null && thumb.FragmentPosition == selection.Begin && ReferenceEquals(thumb.CameraAdapter, camera);
                                           });
      if (exist != null)
      {
        selectThumbnail(exist);
        return false;
      }
      _selectionThumbnail = createFragmentThumbnail(selection, camera);
      _panelResult.Insert(0, _selectionThumbnail);
      return true;
    }

    /// <summary>
    /// Обновляет метаданные для области экспорта 
    /// </summary>
    public void UpdateExportArea(IVideoDataMetadata videoDataMetadata)
    {
	     // Does nothing when there is no selection.
	     _selectionThumbnail?.ContentImage.UpdateMetadata(videoDataMetadata, null);
    }

    /// <summary>
    /// Обновляет выделение
    /// </summary>
    public void UpdateSelection(ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives, IMicrophone mic, TimeRange selection, ITexture texture, IVideoDataMetadata videoDataMetadata)
    {
      // The texture checks run first, so a null or empty texture leaves the current selection
      // alone. A duplicate clears the old selection, highlights the saved thumbnail and stops
      // here.
      if (texture == null || texture.IsEmpty || !createSelectionThumbnail(selection, camera))
      {
        return;
      }
      // Kept apart from the thumbnail until the add button moves it into ResultCameras.
      _selectionCamera = new CameraForExport { Camera = camera, Archives = archives, Microphone = mic };
      _selectionThumbnail.ContentImage.UpdateMetadata(videoDataMetadata, null);
      freezeTexture(_selectionThumbnail, texture);
      showAddThumbnail();
    }

    private void freezeTexture(StoryBoardFragmentThumbnail thumbnail, ITexture texture)
    {
      // Each thumbnail owns its own copy, which is later released through TextureManager.Remove
      // when the thumbnail goes.
      var newTexture = TextureManager.Copy(texture);
      var vt = newTexture as IVideoTexture;
      vt?.CaptureTexture("StoryBoard");
      thumbnail.Texture = newTexture;
    }

    private void showAddThumbnail()
    {
      // The overlay takes the selection's current bounds, so it covers the thumbnail inserted at
      // the front.
      _addThumbnailBack.Bounds = _selectionThumbnail.Bounds;

      _addThumbnailBack.IsVisible = true;
      _addThumbnailButton.IsVisible = true;

      _panelResult.InvalidateLayout();
      // Brings the background, and then the button, to the front so the overlay sits above the
      // selection thumbnail.
      _panelResult.Controls.BringToFront(_addThumbnailBack);
      _panelResult.Controls.BringToFront(_addThumbnailButton);
      IsAnyThumbnailChanged.Call(this);
    }

    private void addThumbnailButton_Click(object sender, EventArgs e)
    {
      int index;
      // Looks for a saved thumbnail that starts at or after the selection. With saved thumbnails
      // at 10 and 30 and a selection at 20, only 30 matches, so the new one goes before it. With
      // no match it is appended.
      var exist =
        _panelResult.FindControl(
                                 o =>
                                 {
                                   var thumb = o as StoryBoardFragmentThumbnail;
                                   return thumb != null && thumb != _selectionThumbnail && thumb.FragmentPosition >= _selectionThumbnail.FragmentPosition;
                                 }) as StoryBoardFragmentThumbnail;
      if (exist != null)
      {
        index = _panelResult.IndexOf(exist);
      }
      else
      {
        index = -1;
      }

      // Unlike the selection, a saved thumbnail gets a delete button and click and delete
      // handlers.
      var thumbnail = createFragmentThumbnail(_selectionThumbnail.FragmentRange, _selectionThumbnail.CameraAdapter);
      thumbnail.IsDeleteButtonVisible = true;
      thumbnail.Click += searchFragmentThumbnail_Click;
      thumbnail.DeleteButtonClicked += searchFragmentThumbnail_DeleteButtonClicked;

      // A second copy is needed because RemoveSelection below frees the selection's own texture.
      freezeTexture(thumbnail, _selectionThumbnail.Texture);
      thumbnail.ContentImage.UpdateMetadata(_selectionThumbnail.ContentImage.DetectorMetadata, null);


      if (index >= 0)
      {
        _panelResult.Insert(index, thumbnail);
      }
      else
      {
        _panelResult.Add(thumbnail);
      }

      ResultCameras[thumbnail] = _selectionCamera;
      // The selection is removed only after its range, texture and metadata have been copied.
      RemoveSelection();

      _panelResult.InvalidateLayout();
      selectThumbnail(thumbnail);
      ResultCamerasChanged.Call(this);
    }

    /// <summary>
    /// Событие при изменении раскадровок
    /// </summary>
    public event EventHandler ResultCamerasChanged;

    /// <summary>
    /// Событие при клике на раскадровку
    /// </summary>
    public event KeyValueDataEventHandler<CameraForExport, TimeRange> ThumbnailClick;

    /// <summary>
    /// Only saved thumbnails subscribe here, and each has an entry added when it was created, so
    /// the lookup finds its camera data.
    /// </summary>
    private void searchFragmentThumbnail_Click(object o, EventArgs e)
    {
      var thumbnail = o as StoryBoardFragmentThumbnail;
      if (thumbnail != null)
      {
        ThumbnailClick.Call(this, ResultCameras[thumbnail], thumbnail.FragmentRange);
      }
    }

    private void searchFragmentThumbnail_DeleteButtonClicked(object o, EventArgs e)
    {
      var thumbnail = o as StoryBoardFragmentThumbnail;
      if (thumbnail != null)
      {
        // Removes the thumbnail from the panel and the dictionary, frees its texture copy and
        // disposes it.
        thumbnail.DeleteButtonClicked -= searchFragmentThumbnail_DeleteButtonClicked;
        _panelResult.Remove(thumbnail);
        ResultCameras.Remove(thumbnail);
        if (thumbnail.Texture != null)
        {
          TextureManager.Remove(thumbnail.Texture);
        }
        thumbnail.Dispose();
        ResultCamerasChanged.Call(this);
        // Raised only when the last saved thumbnail goes. IsAnyThumbnail can still be true then if
        // a selection exists.
        if (!ResultCameras.Any())
        {
          IsAnyThumbnailChanged.Call(this);
        }
      }
    }

    /// <summary>
    /// Acts only on controls that are ISimpleButton. It scrolls to the control, sets every button
    /// in the panel back to Default, which clears all their flags, and then adds Checked to this
    /// one.
    /// </summary>
    private void selectThumbnail(IGraphicControl control)
    {
      var button = control as ISimpleButton;
      if (button != null)
      {
        _panelResult.ScrollToElement(control, true);
        _panelResult.ScrollableControls.OfType<ISimpleButton>().ForEach(o => o.State = ButtonState.Default);
        button.State |= ButtonState.Checked;
      }
    }

    private StoryBoardFragmentThumbnail createFragmentThumbnail(TimeRange selection, ICameraAdapter camera)
    {
      // The `as` cast gives null if the factory returns another thumbnail type.
      return _factory.CreateStoryBoardThumbnail(camera, selection) as StoryBoardFragmentThumbnail;
    }

    /// <summary>
    /// A value type, so each dictionary entry holds its own copy of the three references.
    /// </summary>
    public struct CameraForExport
    {
      public ICameraAdapter Camera;
      public IEnumerable<IArchiveDataSource> Archives;
      public IMicrophone Microphone;
    }
  }
}
