/*
 * Converts between input-video points, unit-circle points inside each calibrated fisheye ellipse,
 * points on a unit sphere, and pan/tilt angles, for lenses with one or two spheres.
 * SetPanomorphSettings must run first: it stores the settings, derives the dewarp and picture
 * orientations, and resets Ellipses to default boxes. InputVideoToPanTilt goes video → circle →
 * sphere → pan/tilt, and PanTiltToInputVideoPoint walks the same chain backwards. Derived classes
 * assign DewarpMode, whose VertexDataUpdated event is routed to OnVertexDataUpdated, and build the
 * PTZ and perimeter meshes from these conversions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using Quaternion = Axiom.Math.Quaternion;
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye
{
	public abstract class FishEyeBaseCoordinatesCalculator
	{
		protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext((object)this);

		public Size InputVideoSize { get; protected set; }

		public Size OutputVideoSize { get; protected set; }

		public Vertex ViewMaxSize { get; protected set; } = Vertex.ZERO;

		public int SphereCount => Settings.PanomorphCameraLensType.SphereCount;

		public Quaternion PictureSphereOrientation { get; private set; } = Quaternion.Identity;

		public Quaternion DewarpSphereOrientation { get; private set; } = Quaternion.Identity;

		public PanomorphCameraPosition CameraPosition => Settings.PanomorphCameraPosition;

		protected IImmervisionPanomorphSettings Settings = DRAREREX.BusinessLayer.Configuration.SerializableObjects.ImmervisionPanomorphSettings.Empty;

		private BaseDewarpMode _actualDewarpMode;

		private IList<float> _zoomSteps;

		protected Box[] Ellipses;

		public virtual void SetPanomorphSettings(IImmervisionPanomorphSettings panomorphSettings)
		{
			Settings = panomorphSettings;
			// Left turns the dewarp sphere by -π/2 about X, Right by +π/2, and any other position
			// leaves it unturned.
			double angle = (CameraPosition == PanomorphCameraPosition.Left) ? (-Math.PI / 2.0) : ((CameraPosition != PanomorphCameraPosition.Right) ? 0.0 : (Math.PI / 2.0));
			DewarpSphereOrientation = Quaternion.FromAngleAxis((Real)angle, Vector3.UnitX);
			Quaternion pictureRotation = Quaternion.FromAngleAxis((Real)panomorphSettings.CameraPictureRotation, Vector3.UnitZ);
			// The picture orientation adds the configured picture rotation about Z to the
			// camera-position rotation, so conversions with forPicture set account for both.
			PictureSphereOrientation = DewarpSphereOrientation * pictureRotation;
			// Any earlier calibration is discarded here; derived controllers overwrite the
			// defaults later.
			Ellipses = getDefaultEllipses();
		}

		private Box[] getDefaultEllipses()
		{
			// With two spheres, width 0.5 gives boxes x 0..0.5 and 0.5..1; with one sphere the
			// first box fills the whole 0..1 frame and the second sits beside it at x 1..2.
			double width = 1.0 / (double)SphereCount;
			Box firstEllipse = Box.FromPointAndSize(Vertex.ZERO, new Vertex(width, 1.0));
			return new Box[2]
			{
				firstEllipse,
				firstEllipse.Translated(new Vertex(width, 0.0))
			};
		}

		public BaseDewarpMode DewarpMode
		{
			get
			{
				return _actualDewarpMode;
			}
			protected set
			{
				// The previous mode is detached so it stops triggering OnVertexDataUpdated; the
				// new value must be non-null because the handler is attached to it directly.
				if (_actualDewarpMode != null)
				{
					_actualDewarpMode.VertexDataUpdated -= OnVertexDataUpdated;
				}
				_actualDewarpMode = value;
				_actualDewarpMode.VertexDataUpdated += (OnVertexDataUpdated);
			}
		}

		public IList<float> ZoomSteps
		{
			get
			{
				return _zoomSteps;
			}
			protected set
			{
				// The first assignment always raises ZoomStepsChanged; later ones raise it only
				// when the sequence differs.
				if (_zoomSteps == null || !_zoomSteps.SequenceEqual(value))
				{
					_zoomSteps = value;
					CallHelper.Call((object)this, this.ZoomStepsChanged);
				}
			}
		}

		/// <summary>
		/// These three properties read DewarpMode, so they need a mode to be assigned first.
		/// </summary>
		public float MaxRealFov => DewarpMode.MaxRealFov;

		public float RealFov => (float)DewarpMode.RealFov;

		public float AspectRatio => (float)DewarpMode.GetAspectRatio(DewarpMode.ZoomValue);

		public virtual double PerimeterTiltLimit => 0.75;

		public event EventHandler ZoomStepsChanged;

		protected abstract void OnVertexDataUpdated(object sender, EventArgs e);

		public abstract void GetPtzMesh(out Vertex3D[] immersiveVertices, out int[] indexArray, bool flipY);

		public abstract void GetPerimeterMesh(out Vertex3D[] immersiveVertices, out int[] indexArray, bool flipY);

		public RectangleF GetBoundingRectangle()
		{
			// Only the first ellipse is returned, even when there are two spheres.
			return Ellipses[0];
		}

		public virtual Vertex InputVideoToPanTilt(PointF inputVideoPoint)
		{
			return SpherePointToPanTilt(inputVideoToSpherePoint(inputVideoPoint));
		}

		public virtual Vertex PanTiltToInputVideoPoint(Vertex panTilt)
		{
			var result = SphereToCirclePoint(PanTiltToSpherePoint(panTilt), out var sphereIndex);
			return CircleToInputVideoPoint(result, sphereIndex);
		}

		public Quaternion Orientation => GetOrientation(DewarpMode.Zoom.ZoomPoint);

		public static Quaternion GetOrientation(Vertex panTilt)
		{
			// Pan turns about Y and tilt about X, and tilt is applied inside the panned frame.
			return Quaternion.FromAngleAxis((Real)panTilt.X, Vector3.UnitY) * Quaternion.FromAngleAxis((Real)panTilt.Y, Vector3.UnitX);
		}

		private Quaternion getSphereOrientation(bool forPicture)
		{
			return forPicture ? PictureSphereOrientation : DewarpSphereOrientation;
		}

		public Vertex SpherePointToPanTilt(Vector3 spherePoint, bool forPicture = true)
		{
			// The rotation from -Z to the sphere point is carried into the oriented frame before
			// being read back as pan/tilt; this undoes PanTiltToSphereRotation.
			return BaseDewarpController.ToPanTilt(getSphereOrientation(forPicture) * spherePanTiltRotation * Vector3.NegativeUnitZ.GetRotationTo(spherePoint));
		}

		public Vector3 PanTiltToSpherePoint(Vertex panTilt, bool forPicture = true)
		{
			return PanTiltToSphereRotation(panTilt, forPicture) * Vector3.NegativeUnitZ;
		}

		public Quaternion PanTiltToSphereRotation(Vertex panTilt, bool forPicture = true)
		{
			// Removes the sphere orientation and the two-sphere turn, so the pan/tilt direction
			// ends up in raw lens-sphere space.
			return spherePanTiltRotation.Inverse() * getSphereOrientation(forPicture).Inverse() * GetOrientation(panTilt);
		}

		private Quaternion spherePanTiltRotation
		{
			get
			{
				// With two spheres the lens axes, which lie along ±Z, get an extra quarter turn
				// about Y; a single sphere needs none.
				if (SphereCount <= 1)
				{
					return Quaternion.Identity;
				}
				return Quaternion.FromAngleAxis((Real)(Math.PI / 2.0), Vector3.UnitY);
			}
		}

		public DigitalZoomParameters CalculateZoomByArea(RectangleF zoomArea, Func<PointF, Vertex> videoPointToPantTilt)
		{
			// Four corners plus the center, with the center last so Last() yields the zoom point;
			// the query is lazy and runs the converter again for each Min, Max and Last.
			var panTilts = zoomArea.GetVertices().Concat(Enumerable.Repeat(zoomArea.GetCenter(), 1)).Select(videoPointToPantTilt);
			double minPan = panTilts.Min((Vertex p) => p.X);
			double maxPan = panTilts.Max((Vertex p) => p.X);
			// Handles a range that crosses ±π: pans -3.0 and 3.0 become min 3.0 and max ≈3.283, a
			// span of 0.283 rather than 6.0.
			if (maxPan > minPan + Math.PI)
			{
				double previousMinPan = minPan;
				minPan = maxPan;
				maxPan = previousMinPan + 2.0 * Math.PI;
			}
			double minTilt = panTilts.Min((Vertex p) => p.Y);
			double maxTilt = panTilts.Max((Vertex p) => p.Y);
			return new DigitalZoomParameters(panTilts.Last(), DewarpMode.GetRequiredFov(new Box(new Vertex(minPan, minTilt), new Vertex(maxPan, maxTilt))));
		}

		protected Vertex CircleToInputVideoPoint(Vertex circlePoint, int sphereIndex)
		{
			// Radius 1 maps to half the ellipse size; y is negated because video y grows downward.
			return Ellipses[sphereIndex].Center + Vertex.MultiplyCoords(new Vertex(circlePoint.X, 0.0 - circlePoint.Y), Ellipses[sphereIndex].Size / 2.0);
		}

		protected Vertex InputVideoToCirclePoint(Vertex inputPoint, out int sphereIndex)
		{
			// Sphere 1 is chosen only with two spheres and when x lies right of the midpoint of
			// the gap between the two ellipses (0.5 with the default boxes).
			sphereIndex = ((SphereCount != 1 && !(inputPoint.X <= (Ellipses[0].Second.X + Ellipses[1].First.X) / 2.0)) ? 1 : 0);
			Vertex scaled = Vertex.DivideCoords(inputPoint - Ellipses[sphereIndex].Center, Ellipses[sphereIndex].Size / 2.0);
			// Points outside the ellipse are clamped onto its rim.
			return Clipped(new Vertex(scaled.X, 0.0 - scaled.Y));
		}

		protected Vector3 CircleToSpherePoint(Vertex circlePoint, int sphereIndex)
		{
			Vertex mirrored = new Vertex((double)SphereIndexDirection(sphereIndex) * circlePoint.X, circlePoint.Y);
			// Circle radius r gives a lateral sphere distance of sin(r·π/2): r 0 is the lens pole,
			// 0.5 ≈0.707, 1 the equator; sphere 1 mirrors x.
			return AddSphereZ(mirrored.Normalized * Math.Sin(circlePoint.Length * (Math.PI / 2.0)), sphereIndex);
		}

		protected Vertex SphereToCirclePoint(Vector3 spherePoint, out int sphereIndex)
		{
			// Positive z selects sphere 1 only when there are two spheres; clamping keeps Asin in
			// its domain, and dividing by π/2 inverts CircleToSpherePoint.
			sphereIndex = ((spherePoint.z > 0.0 && SphereCount > 1) ? 1 : 0);
			Vertex flatPoint = new Vertex((double)spherePoint.x * (double)SphereIndexDirection(sphereIndex), spherePoint.y);
			return flatPoint.Normalized * (Math.Asin(flatPoint.Length.FitToInterval(0.0, 1.0)) / (Math.PI / 2.0));
		}

		private Vector3 inputVideoToSpherePoint(PointF inputVideoPoint)
		{
			var result = InputVideoToCirclePoint(inputVideoPoint, out var sphereIndex);
			return CircleToSpherePoint(result, sphereIndex);
		}

		public static Vertex Clipped(Vertex v)
		{
			// Compares squared length, so only points beyond the unit circle are normalized.
			return (!(v.Length2 > 1.0)) ? v : v.Normalized;
		}

		public Vertex3D[] GetFlatVertices(Vertex3D[] immersiveVertices)
		{
			Vertex3D[] flatVertices = new Vertex3D[immersiveVertices.Length];
			// Assumes vertices are split evenly by sphere in order, sphere 0 first.
			int verticesPerSphere = immersiveVertices.Length / SphereCount;
			for (int i = 0; i < SphereCount; i++)
			{
				// One sphere gives offset 0; with two, sphere 0 shifts to -1 and sphere 1 to +1,
				// placing the flat discs side by side.
				float offsetX = ((float)i * 2.0f - 1f) * (float)(SphereCount - 1);
				for (int j = verticesPerSphere * i; j < verticesPerSphere * (i + 1); j++)
				{
					Vertex3D flatVertex = immersiveVertices[j];
					flatVertex.x = flatVertex.x * (float)SphereIndexDirection(i) + offsetX;
					flatVertex.z = -1f;
					flatVertices[j] = flatVertex;
					// Also modifies the caller's array after the flat copy is taken, mapping x←z
					// and z←-x for two-sphere meshes.
					if (SphereCount > 1)
					{
						float immersiveX = immersiveVertices[j].x;
						immersiveVertices[j].x = immersiveVertices[j].z;
						immersiveVertices[j].z = 0f - immersiveX;
					}
				}
			}
			return flatVertices;
		}

		public static int SphereIndexDirection(int sphereIndex)
		{
			return (sphereIndex > 0) ? (-1) : 1;
		}

		public static Vector3 AddSphereZ(Vertex xy, int sphereIndex)
		{
			// z is √(1-|xy|²), clamped at 0 for points outside the unit circle; sphere 0 gets
			// negative z and sphere 1 positive.
			return new Vector3((Real)xy.X, (Real)xy.Y, (Real)(Math.Sqrt((1.0 - xy.Length2).FitToInterval(0.0, 1.0)) * (double)(-SphereIndexDirection(sphereIndex))));
		}

		public static float Flip(float y, bool flipY)
		{
			return flipY ? (1f - y) : y;
		}
	}
}
