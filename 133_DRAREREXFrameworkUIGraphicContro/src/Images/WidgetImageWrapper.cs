/*
 * Holds a cache key and the composite images built for it, both set once in the constructor.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
	public class WidgetImageWrapper
	{
		public string Key { get; }


		public IReadOnlyList<CompositeImage> Images { get; }

		public WidgetImageWrapper(string key, IReadOnlyList<CompositeImage> images)
		{
			Key = key;
			Images = images;
		}
	}
}
