using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.System.Map.Contracts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.OpenGL.Renderers;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImmersionModeVideoPoint;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public class ImmersionModePresenter : IImmersionModePresenter
	{
		private readonly MapScene _scene;
		private readonly IVideoMonitorView _videoMonitorView;
		private readonly IGraphicControlsFactory _controlsFactory;
		private readonly Bitmap _dashImage;
		private readonly LinkLineRenderer _linkLineRenderer;

		/// <summary>
		/// Each entry is keyed by its Guid, which holds the link id; the matching map marker uses
		/// the same id as its name.
		/// </summary>
		private readonly List<IImmersionModeVideoPoint> _videoPoints = new List<IImmersionModeVideoPoint>();

		internal ImmersionModePresenter(MapScene mapScene, IVideoMonitorView videoMonitorView, IGraphicControlsFactory controlsFactory)
		{
			_scene = Guard.ArgumentNotNull(mapScene, "mapScene");
			_videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
			_controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
			_linkLineRenderer = new LinkLineRenderer();
			// The image is copied into a Bitmap inside the using block; the presenter owns it and
			// releases it in Dispose.
			using (Stream fileStream = ResourceGroupManager.Instance.OpenResource("VideoCamera/dot_yellow.png"))
			{
				using (Bitmap sourceImage = new Bitmap(fileStream))
				{
					_dashImage = new Bitmap(sourceImage);
				}
			}
		}

		public IEnumerable<IImmersionModeVideoPoint> VideoPoints
		{
			get
			{
				return _videoPoints;
			}
		}

		public void SetMapElementsEnablement(Boolean isOn)
		{
			// ToList takes a snapshot first, so the whole marker set is switched on or off in one
			// pass.
			_scene.GetEntities<IMarkerEntity>().ToList().ForEach(e => e.IsEnabled = isOn);
		}

		public void AddVideoPoint(String linkId, Point videoMonitorPoint)
		{
			IImmersionModeVideoPoint videoPoint = _controlsFactory.CreateImmersionModeVideoPoint("{2800DEDD-FB0B-42FE-B46F-FD48114218EA}");

			// The factory may give no control; then nothing is added to the view or to the list.
			if (videoPoint == null) return;

			_videoMonitorView.Controls.Add(videoPoint);
			// Brought to front so the point sits above the video and can be grabbed.
			_videoMonitorView.Controls.BringToFront(videoPoint);
			// The link id set here is what Update, Remove and CompleteLinkLineCreation later
			// search by.
			videoPoint.Guid = linkId;
			videoPoint.RequestToRemove += videoPoint_RequestToRemove;
			videoPoint.DragStart += videoPoint_DragStart;
			videoPoint.DragFinish += videoPoint_DragFinish;
			// Location is set before adding to the list, so a listed point always has its centred
			// position.
			setVideoPointLocation(videoMonitorPoint, videoPoint);
			_videoPoints.Add(videoPoint);
		}

		private void videoPoint_DragStart(object sender, EventArgs e)
		{
			CallHelper.Call(this, VideoPointDragStart);
		}

		private void videoPoint_DragFinish(object sender, EventArgs e)
		{
			CallHelper.Call(this, VideoPointDragFinish);
		}

		public void UpdateVideoPoint(String linkId, Point videoMonitorPoint)
		{
			// Unknown link ids are ignored rather than reported.
			IImmersionModeVideoPoint videoPoint = _videoPoints.FirstOrDefault(point => point.Guid == linkId);

			if (videoPoint != null)
			{
				setVideoPointLocation(videoMonitorPoint, videoPoint);
			}
		}

		/// <summary>
		/// Idea map represent point based on three component: X, Z and Title (Title is an entity Id)
		/// 
		/// X, Z - represent 3D world coordinate for map point. Markers needed for ease users control. 
		///		MapScene.CreateImmersionModeMarker method create a marker based point (X,Z) and place it on Map. 
		///		This allows markers to be processed separately after point creation.
		///		
		/// Title - represent entity Id which is created in MapManager.CreateImmersionModeMarker method. 
		///		Each link line on Idea map is based on two objects: Idea map point and Immersion mode point.
		///		Video point is also based on two objects: entity Id and video monitor point
		///		
		/// Hence: video link is based on four objects: two - for Idea map (X,Z and entity Id) 
		///		and two - for immersion mode (entity Id and monitor point). So two entity Id is used for:
		///		(1) Idea map marker to uniquely distinguish it from others in marker collection
		///		(2) Link as unique identifier for video point (Immersion mode point)
		///		
		/// All point are stored in 2 collections: in Idea map Marker Entity collection and in control Video Point collection
		/// </summary>
		internal void AddMapPoint(VideoCameraMarkerEntity camera, String linkId, Vector3 point)
		{
			// The link id becomes the marker name, which getImmersionModeMarkerEntity and
			// RemoveMarker use to find it again.
			ImmersionModeMarker marker = new ImmersionModeMarker(linkId, point);
			_scene.CreateImmersionModeMarker(marker, camera);
			// Both absolute and relative moves raise MapPointPositionChanged; RemoveLinkPoints
			// detaches both handlers.
			marker.PositionChanged += mapPoint_PositionChanged;
			marker.RelativePositionChanged += mapPoint_PositionChanged;
		}

		public void DrawLinkLine(Point start, Point end)
		{
			_linkLineRenderer.Draw(new Point[] { start, end }, _dashImage);
		}

		/// <summary>
		/// Removes link points from display area, from Idea map and from collection of Video Point
		/// </summary>
		public void RemoveLinkPoints(String linkId)
		{
			// The video side and the map side are removed independently, so a link with only one
			// side present is still cleaned up.
			IImmersionModeVideoPoint videoPoint = _videoPoints.FirstOrDefault(point => point.Guid == linkId);

			if (videoPoint != null)
			{
				destroyVideoPoint(videoPoint);
				_videoPoints.Remove(videoPoint);
			}

			MarkerEntity markerEntity = getImmersionModeMarkerEntity(linkId);

			if (markerEntity != null)
			{
				// Handlers are detached before removal so the marker no longer holds a reference
				// to this presenter.
				markerEntity.Marker.PositionChanged -= mapPoint_PositionChanged;
				markerEntity.Marker.RelativePositionChanged -= mapPoint_PositionChanged;
				this._scene.RemoveMarker(linkId);
			}
		}

		public void RemoveAllPoints()
		{
			// Destroying does not change the list, so enumerating it here is allowed; the list is
			// cleared afterwards.
			foreach (IImmersionModeVideoPoint videoPoint in _videoPoints)
			{
				destroyVideoPoint(videoPoint);
			}

			_videoPoints.Clear();

			// ToList copies the markers first because RemoveMarker changes the scene collection
			// being read. Handlers on these markers are not detached here.
			_scene.GetMarkerEntities<IImmersionModeMarker>().ToList().ForEach(e => _scene.RemoveMarker(e.Name));
		}

		public void CompleteLinkLineCreation(String linkId)
		{
			IImmersionModeVideoPoint videoPoint = _videoPoints.FirstOrDefault(point => point.Guid == linkId);

			if (videoPoint != null)
			{
				// Points start non-editable and become draggable or removable only once their link
				// line is finished.
				videoPoint.IsEditable = true;
			}
		}

		private MarkerEntity getImmersionModeMarkerEntity(String markerName)
		{
			return this._scene.GetMarkerEntities<IImmersionModeMarker>().FirstOrDefault(marker => marker.Name == markerName);
		}

		private void mapPoint_PositionChanged(object sender, EventArgs e)
		{
			ImmersionModeMarker marker = sender as ImmersionModeMarker;

			if (marker != null)
			{
				// Reports the marker's component name with its relative position, not the absolute
				// one.
				CallHelper.Call(MapPointPositionChanged, this, marker.ComponentName, marker.RelativePosition);
			}
		}

		private void videoPoint_RequestToRemove(object sender, EventArgs e)
		{
			IImmersionModeVideoPoint videoPoint = sender as IImmersionModeVideoPoint;

			if (videoPoint != null)
			{
				onRequestToRemove(videoPoint.Guid);
			}
		}

		private void onRequestToRemove(String linkId)
		{
			CallHelper.Call(RequestToRemoveLink, this, linkId);
		}

		/// <summary>
		/// Unsubscribe, detach from the view, then dispose, so no event fires on a disposed
		/// control.
		/// </summary>
		private void destroyVideoPoint(IImmersionModeVideoPoint videoPoint)
		{
			videoPoint.RequestToRemove -= videoPoint_RequestToRemove;
			videoPoint.DragStart -= videoPoint_DragStart;
			videoPoint.DragFinish -= videoPoint_DragFinish;
			_videoMonitorView.Controls.Remove(videoPoint);
			videoPoint.Dispose();
		}

		private static void setVideoPointLocation(Point viewportPoint, IImmersionModeVideoPoint videoPoint)
		{
			// Centres the control on the given point; e.g. a 20x20 control at (100, 50) is placed
			// at (90, 40).
			videoPoint.Location = new Point(viewportPoint.X - (videoPoint.Width / 2),
				viewportPoint.Y - (videoPoint.Height / 2));
		}

		public void Dispose()
		{
			_linkLineRenderer?.Dispose();
			_dashImage?.Dispose();
		}

		public event DataEventHandler<String> RequestToRemoveLink;

		public event KeyValueDataEventHandler<String, Vector3> MapPointPositionChanged;

		public event EventHandler VideoPointDragStart;
		public event EventHandler VideoPointDragFinish;
	}
}
