/*
 * Holds the default digital zoom setup for a view: whether panomorph mode is on, the camera
 * position and the zoom parameters. Instances come from JSON, from the layout-layer object of the
 * same name, or from the Empty and DefaultZoom factories. Equality treats a null argument as
 * Empty.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Utility;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
	[Serializable]
	public class DefaultDigitalZoomParameters
	{
		[JsonConstructor]
		public DefaultDigitalZoomParameters(bool isPanomorphOn,
			PanomorphCameraPosition cameraPosition,
			DigitalZoomParameters zoomParameters)
		{
			IsPanomorphOn = isPanomorphOn;
			CameraPosition = cameraPosition;
			ZoomParameters = zoomParameters;
		}

		public DefaultDigitalZoomParameters(Norvivio.Bl.Layout.DefaultDigitalZoomParameters zoomParameters)
		{
			IsPanomorphOn = zoomParameters.IsPanomorphOn;
			// The enum is converted by its underlying numeric value, not by name.
			CameraPosition = (PanomorphCameraPosition)zoomParameters.PanomorphPosition;
			// A missing source zoom becomes DigitalZoomParameters.Empty, so this constructor never
			// copies a null zoom.
			if (zoomParameters.ZoomParameters == null)
			{
				ZoomParameters = DigitalZoomParameters.Empty;
			}
			else
			{
				var point = zoomParameters.ZoomParameters.ZoomPoint;
				var zoom = zoomParameters.ZoomParameters.ZoomValue;
				// The coordinates and zoom value are narrowed to float to fit PointF and
				// DigitalZoomParameters.
				ZoomParameters = new DigitalZoomParameters(new PointF((float)point.X, (float)point.Y), (float)zoom);
			}
		}

		public PanomorphCameraPosition CameraPosition { get; private set; }
		public bool IsPanomorphOn { get; private set; }
		public DigitalZoomParameters ZoomParameters { get; private set; }

		/// <summary>
		/// Each access builds a new instance.
		/// </summary>
		public static DefaultDigitalZoomParameters Empty =>
			new DefaultDigitalZoomParameters(false, PanomorphCameraPosition.Wall, DigitalZoomParameters.Empty);

		public static DefaultDigitalZoomParameters DefaultZoom(float zoomValue) =>
			new DefaultDigitalZoomParameters(false,
				PanomorphCameraPosition.Wall,
				DigitalZoomParameters.DefaultZoom(zoomValue));

		/// <summary>
		/// True when all three properties match Empty: panomorph off, Wall position and an empty
		/// zoom.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				var defparams = Empty;
				return IsPanomorphOn == defparams.IsPanomorphOn &&
				       CameraPosition == defparams.CameraPosition &&
				       ZoomParameters.Equals(defparams.ZoomParameters);
			}
		}

		public bool Equals(DefaultDigitalZoomParameters zoomParameters)
		{
			// A null argument is compared as Empty, so an empty instance equals null.
			var defparams = zoomParameters ?? Empty;
			return IsPanomorphOn == defparams.IsPanomorphOn &&
			       CameraPosition == defparams.CameraPosition &&
			       DigitalZoomParameters.Equals(ZoomParameters, defparams.ZoomParameters);
		}

		/// <summary>
		/// A null first argument matches only a null or empty second, which mirrors how the
		/// instance method treats null.
		/// </summary>
		public static bool Equals(DefaultDigitalZoomParameters first, DefaultDigitalZoomParameters second)
		{
			return first != null
				? first.Equals(second)
				: second == null || second.IsEmpty;
		}

		public DefaultDigitalZoomParameters Clone()
		{
			// ZoomParameters is cloned as well, so the copy does not share that object with the
			// original.
			return new DefaultDigitalZoomParameters(IsPanomorphOn, CameraPosition, ZoomParameters.Clone());

		}
	}
}
