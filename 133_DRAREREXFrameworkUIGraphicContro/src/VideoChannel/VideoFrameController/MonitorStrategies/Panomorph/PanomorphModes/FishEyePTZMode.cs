/*
 * Fish-eye PTZ dewarp mode. CalibrateImage finds the lens circle's centre and radius in a frame,
 * then Get3DModelData builds the immersive mesh from them and derives the flat and intermediate
 * meshes that the base class blends between.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
	public class FishEyePTZMode : BasePTZDewarpMode
	{
		/// <summary>
		/// Flat mesh positions are the immersive x and y doubled, placed at z = -1.
		/// </summary>
		private const float FLAT_VERTICES_COORD_MULTIPLIER = 2;

        private FishEyeBaseCoordinatesCalculator _fishEyeCalculator;
	    private PointF _calibratedCenterLocation;
	    private double _calibratedImageRadius;

		public FishEyePTZMode(FishEyeBaseCoordinatesCalculator fishEyeCalculator)
		{
			_fishEyeCalculator = fishEyeCalculator;
		}

		/// <summary>
		/// Zoom levels run from widest to narrowest, and a new array is returned on each call.
		/// </summary>
		public override IList<float> ZoomSteps()
		{
			return new float[]
				{
					180f,
					120f,
					100f,
					85f,
					75f,
					60f,
					50f,
					40f,
					35f
				};
		}

		public override void NormalizeTextureCoordinates(Size inputVideoSize)
		{
		}

		public override void CalibrateImage(byte[] image, Size textureSize, int stride)
		{
			_calibratedImageRadius = textureSize.Width/2;
			_calibratedCenterLocation = new PointF(0.5f, 0.5f);
			FishEyeImageCalibrator.ExecuteImageCalibration(textureSize, image, stride, out _calibratedCenterLocation, out _calibratedImageRadius);
			// The calibrated centre is a fraction of the texture, so the offset is in pixels with
			// Y negated. Example: width 1000 and centre X 0.45 give an X offset of 50; a centre of
			// 0.5 gives zero.
			MeshCenterOffset = new Size(Convert.ToInt32(textureSize.Width*(0.5f - _calibratedCenterLocation.X)), -Convert.ToInt32(textureSize.Height*(0.5f - _calibratedCenterLocation.Y)));
		}

		public override void Get3DModelData()
		{
			// Uses the centre and radius stored by the last CalibrateImage, so calibration should
			// come first.
			ImmersiveVerticesArr = _fishEyeCalculator.GetMeshAsVertexPairs(_calibratedCenterLocation, _calibratedImageRadius).ToArray();
			generateVerticesIndexArray();
			fillVerticesArrays();
		}

		private void generateVerticesIndexArray()
		{
			IndexPointerArr = new int[ImmersiveVerticesArr.Length];
			for (var i = 0; i < IndexPointerArr.Length; i++)
			{
				IndexPointerArr[i] = i;
			}
		}

		private void fillVerticesArrays()
		{
			// The flat and intermediate arrays are built only on the first call; later calls keep
			// them, even if the immersive mesh changes.
			if (FlatEllipseVerticesArr == null)
			{
				FlatEllipseVerticesArr = new Vertex3D[ImmersiveVerticesArr.Length];
				for (var i = 0; i < ImmersiveVerticesArr.Length; i++)
				{
					var immersiveVertice = ImmersiveVerticesArr[i];
					var ptzVertice = new Vertex3D
						{
							u = immersiveVertice.u,
							v = immersiveVertice.v,
							x = immersiveVertice.x*FLAT_VERTICES_COORD_MULTIPLIER,
							y = immersiveVertice.y*FLAT_VERTICES_COORD_MULTIPLIER,
							z = -1,
						};
					FlatEllipseVerticesArr[i] = ptzVertice;
				}
				IntermediateVerticesArr = new Vertex3D[ImmersiveVerticesArr.Length];
			}
		}
	}
}
