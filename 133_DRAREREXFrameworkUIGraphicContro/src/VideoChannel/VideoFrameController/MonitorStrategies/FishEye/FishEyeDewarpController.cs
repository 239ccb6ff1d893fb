/*
 * Builds fisheye dewarp meshes from the shared coordinate conversions: per sphere, a disc of
 * quad-strip rings for PTZ views, and a pan/tilt grid for perimeter views, with each vertex
 * carrying input-video texture coordinates. New settings mark the controller uninitialized, so
 * InitializeModel calibrates the ellipses again from the configured circles or, failing that, from
 * the current frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using OpenTK.Graphics.OpenGL;
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye
{
	public class FishEyeDewarpController : BaseDewarpController
	{
		private const int RADIUS_STEPS = 64;

		private const int RING_BREACKS = 128;

		public FishEyeDewarpController()
		{
			// Quad strips are why the meshes emit vertex pairs and why the index arrays are simply
			// sequential.
			DrawMode = PrimitiveType.QuadStrip;
		}

		public override void SetPanomorphSettings(IImmervisionPanomorphSettings panomorphSettings)
		{
			base.SetPanomorphSettings(panomorphSettings);
			// Clearing initialization forces InitializeModel to recalibrate with the new settings.
			base.IsInitialized = false;
		}

		protected override bool InitializeModel(ITexture texture, Size outputSize)
		{
			CalibrateImage(texture, Settings.FitToFrame, Settings.FisheyeCircleCalibration.ToArray());
			return true;
		}

		public override void GetPtzMesh(out Vertex3D[] immersiveVertices, out int[] indexArray, bool flipY)
		{
			List<Vertex3D> vertices = new List<Vertex3D>();
			for (int i = 0; i < SphereCount; i++)
			{
				for (int j = 0; j < RADIUS_STEPS; j++)
				{
					// Each sphere gets 64 rings, and ring j spans radius j/64 to (j+1)/64.
					vertices.AddRange(getPairsOfVertexForRing(j, i, flipY));
				}
			}
			immersiveVertices = vertices.ToArray();
			indexArray = Enumerable.Range(0, immersiveVertices.Length).ToArray();
		}

		private IEnumerable<Vertex3D> getPairsOfVertexForRing(double ringIndex, int sphereIndex, bool flipY)
		{
			double alpha = 0.0;
			while (alpha <= Math.PI * 2.0)
			{
				Vertex dir = new Vertex(Math.Cos(alpha), Math.Sin(alpha));
				// An inner and an outer vertex at the same angle form one quad-strip step.
				yield return getVertex(dir * (ringIndex / (double)RADIUS_STEPS), sphereIndex, flipY);
				yield return getVertex(dir * ((ringIndex + 1.0) / (double)RADIUS_STEPS), sphereIndex, flipY);
				alpha += (Math.PI * 2.0) / (double)RING_BREACKS;
			}
		}

		private Vertex3D getVertex(Vertex circlePoint, int sphereIndex, bool flipY)
		{
			Vertex videoPoint = CircleToInputVideoPoint(circlePoint, sphereIndex);
			Vector3 spherePoint = CircleToSpherePoint(circlePoint, sphereIndex);
			return new Vertex3D
			{
				u = (float)videoPoint.X,
				v = Flip((float)videoPoint.Y, flipY),
				x = (float)spherePoint.x,
				y = (float)spherePoint.y,
				z = (float)spherePoint.z
			};
		}

		private Vertex3D getPerimeterVertex(Vertex panTilt, bool flipY)
		{
			// Positions are flat, with x = -pan, y = tilt and z -1, while texture coordinates come
			// from the pan/tilt-to-video conversion.
			Vertex videoPoint = PanTiltToInputVideoPoint(panTilt);
			return new Vertex3D
			{
				u = (float)videoPoint.X,
				v = Flip((float)videoPoint.Y, flipY),
				x = (float)(0.0 - panTilt.X),
				y = (float)panTilt.Y,
				z = -1f
			};
		}

		public override void GetPerimeterMesh(out Vertex3D[] immersiveVertices, out int[] indexArray, bool flipY)
		{
			List<Vertex3D> vertices = new List<Vertex3D>();
			double tiltStep = base.DewarpMode.PanTiltLimits.Size.Y / (double)RADIUS_STEPS;
			double panStep = 0.049087353962340524;
			// The pan range is split into half-turn sections, so a 2π range gives two sections.
			int halfTurns = ((double)base.DewarpMode.PanTiltLimits.Size.X / Math.PI).Round();
			for (int i = 0; i < halfTurns; i++)
			{
				double panStart = base.DewarpMode.PanTiltLimits.First.X + 1E-06 + Math.PI * (double)i;
				double panEnd = base.DewarpMode.PanTiltLimits.First.X + Math.PI * (double)(i + 1);
				double y = base.DewarpMode.PanTiltLimits.First.Y;
				while (y < base.DewarpMode.PanTiltLimits.Second.Y)
				{
					// The duplicated first vertex and the two copies of the last one form
					// degenerate quads that join separate rows into one strip without drawing
					// between them.
					vertices.Add(getPerimeterVertex(new Vertex(panStart, y), flipY));
					vertices.Add(getPerimeterVertex(new Vertex(panStart, y), flipY));
					for (double pan = panStart; pan <= panEnd; pan += panStep)
					{
						vertices.Add(getPerimeterVertex(new Vertex(pan, y), flipY));
						vertices.Add(getPerimeterVertex(new Vertex(pan, y + tiltStep), flipY));
					}
					vertices.Add(vertices[vertices.Count - 1]);
					vertices.Add(vertices[vertices.Count - 1]);
					y += tiltStep;
				}
			}
			immersiveVertices = vertices.ToArray();
			indexArray = Enumerable.Range(0, immersiveVertices.Length).ToArray();
		}

		private void CalibrateImage(ITexture texture, bool fitToFrame, FisheyeCircle[] preferredCircles)
		{
			Box[] ellipses = null;
			// Image calibration runs when the configured circles are absent, have the wrong count,
			// or the first center is empty; otherwise the configured circles are used.
			if (preferredCircles == null || preferredCircles.Length != SphereCount || preferredCircles[0].Center.IsEmpty)
			{
				byte[] bitmapData = texture.GetBitmapData(out var rowLength);
				// An empty bitmap leaves ellipses null, so the defaults stay.
				if (bitmapData.Length != 0)
				{
					ellipses = FishEyeImageCalibrator.ExecuteImageCalibration(base.InputVideoSize, bitmapData, rowLength, fitToFrame, SphereCount);
				}
			}
			else
			{
				ellipses = (from circle in preferredCircles
					select Box.FromCenterAndSize(circle.Center, new Vertex(circle.Radius / (double)base.InputVideoSize.Ratio(), circle.Radius) * 2.0)).ToArray();
			}
			// Only entries that were produced and are non-null replace the defaults; the others
			// keep their current boxes.
			for (int i = 0; i < Ellipses.Length; i++)
			{
				if (ellipses != null && ellipses.Length > i && ellipses[i] != null)
				{
					Ellipses[i] = ellipses[i];
				}
			}
		}
	}
}
