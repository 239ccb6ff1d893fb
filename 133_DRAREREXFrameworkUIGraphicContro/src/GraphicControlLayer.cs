/*
 * Tracks whether a drawing layer needs redrawing, using an immediate flag set by Invalidate and a
 * deferred flag set by InvalidateLater. Reading IsInvalidated promotes a pending deferred request
 * to a real invalidation once the UTC seconds value differs from the one recorded by the last
 * Validate, which clears both flags.
 */
using DRAREREX.Framework.UI.Contracts;
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls
{
	public class GraphicControlLayer : IGraphicControlLayer
	{
		bool _invalidated;

		bool _delayedInvalidated;
		int _lastValidationTime;

		public GraphicControlLayer(GraphicLayerType layerType)
		{
			LayerType = layerType;
		}

		public bool IsInvalidated
		{
			get { return _invalidated || checkDelayedInvalidation(); }
		}

		public void Invalidate()
		{
			_invalidated = true;
		}

		public void Validate()
		{
			_invalidated = _delayedInvalidated = false;
			_lastValidationTime = DateTime.UtcNow.Second;
		}

		public int Id { get; set; }
		public GraphicLayerType LayerType { get; }
		public bool ForceBufferedDrawing { get; set; }
		public ITexture LayerBuffer { get; set; }

		public void InvalidateLater()
		{
			_delayedInvalidated = true;
		}

		bool checkDelayedInvalidation()
		{
			if (_delayedInvalidated)
			{
				// Only the seconds field is compared: validated at second 12, a check at second 13
				// promotes the request.
				if (DateTime.UtcNow.Second != _lastValidationTime)
				{
					_invalidated = true;
					return true;
				}
			}

			return false;
		}
	}
}
