/*
 * Stands in for the camera selector view as a widget that meets the view contract but draws no
 * thumbnails and keeps no camera state. Every update method does nothing, the displayed count is
 * zero, the displayed camera list is empty and each viewport size is Size.Empty. A presenter
 * driving this view therefore sees an empty selector whatever it passes in.
 */
using System;
using System.Collections.Generic;

using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System.Drawing;
using System.ComponentModel;
using System.Linq;

namespace DRAREREX.System.Video.Controls.CameraSelector
{
	public class CameraSelectorMockView : Widget, ICameraSelectorView
	{
		public event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;
		public event DataEventHandler<ICameraInfo> CameraSelected;
		public event DataEventHandler<ValueTuple<ICameraInfo, bool, CancelEventArgs>> CameraCheckedChanging;
		public event DataEventHandler<ICameraInfo> CameraCheckedChanged;
		public event DataEventHandler<ICameraInfo> FavoriteButtonClicked;
		public event EventHandler ObjectTreeButtonClicked;
		public event EventHandler ExpandedRequest;
		public event DataEventHandler<ICameraInfo> CameraDragStarted;
		public event EventHandler ThumbnailCollectionChanged;
		public event KeyValueDataEventHandler<ICameraInfo, bool> CameraThumbnailVisibilityChanged;

		/// <summary>
		/// The skin id, the renderer and the factory's layer factory go to the widget base; the
		/// factory itself is not kept.
		/// </summary>
		public CameraSelectorMockView( string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer ) 
			: base( skinId, renderer, controlsFactory.LayerFactory )
		{
		}

		public bool NoFolderSelected { get; set; }

		public void UpdateThumbnailVideoData( ICameraInfo camera, IVideoData videoData )
		{
		}

		public void InitCameraThumbnails( IEnumerable<ICameraInfo> cameras, bool check )
		{
		}

		public int GetDisplayedCamerasCount
		{
			// Always zero, which matches the empty sequence from GetDisplayedCameraInfo.
			get { return 0; }
		}

		public IEnumerable<ICameraInfo> GetDisplayedCameraInfo
		{
			get
			{
				return Enumerable.Empty<ICameraInfo>();
			}
		}

		public void SetConnectionBrokenState( ICameraInfo cameraInfo, bool isConnectionBroken )
		{
		}

		public void ProcessContentUpdate( IEnumerable<int> viewportIds )
		{
		}

		public Size GetViewportSize( ICameraInfo cameraInfo )
		{
			// Returns 0 by 0 for every camera, even one that was passed to InitCameraThumbnails.
			return Size.Empty;
		}

		public void SetFirstThumbnailFocused()
		{
		}
	}
}
