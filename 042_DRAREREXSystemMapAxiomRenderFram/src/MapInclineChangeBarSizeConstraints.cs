/*
 * Keeps an incline-change bar laid out against the map plane's scene. Validate shows the bar only
 * in top view, placing it at the scene's map-top viewport height and camera-to-viewport depth and
 * stretching it to the scene width.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Keeps the MapInclineChangeBar aligned with the MapPlane
	/// </summary>
	class MapInclineChangeBarSizeConstraints : RelationConstraints
	{
		#region Fields

		private readonly Entities.MapInclineChangeBar _bar;
		private readonly Entities.MapPlane _mapPlane;
		private SizeF _originalSize;

		#endregion

		#region Construction

		public MapInclineChangeBarSizeConstraints(Entities.MapInclineChangeBar bar, Entities.MapPlane mapPlane)
		{
			_bar = bar.ArgumentNotNull("bar");
			// Captured once, so each Validate scales from the construction-time height and not
			// from its own previous result.
			_originalSize = _bar.Size;

			_mapPlane = mapPlane.ArgumentNotNull("mapPlane");
			LinkedEntityList.AddRange(new List<ISceneEntity>() { _bar, _mapPlane });
		}

		#endregion

		#region Override

		public override void Validate()
		{
			var scene = _mapPlane.Scene;

			var displayMapBar = scene.MapViewMode == MapViewMode.TopView;
			_bar.IsVisible = displayMapBar;

			if (displayMapBar)
			{
				var newPosition = new Axiom.Math.Vector3(0, (Axiom.Math.Real)scene.AbsoluteMapTopViewportPosition,
					-(Axiom.Math.Real)scene.CameraToViewportDistance);

				if (_bar.LocalPosition != newPosition)
				{
					_bar.LocalPosition = newPosition;
				}

				// The height is divided by PixelScaleFactor: an original height of 20 with factor
				// 2 gives 10.
				_bar.Resize(new SizeF((float)scene.Width, (float)(_originalSize.Height / scene.PixelScaleFactor)));
			}
		}

		#endregion
	}
}
