/*
 * Wraps a name in a DisplayId and keeps a display name, which falls back to the name when null and
 * also becomes the initial DisplayIdWithName.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class FriendlyNamedObject : IFriendlyNamedObject
	{
		public FriendlyNamedObject(string name, string displayName)
		{
			DisplayId = new DisplayId(name);
			DisplayName = displayName ?? name;

			DisplayIdWithName = DisplayName;
		}

		public string DisplayIdWithName { get; set; }

		public DisplayId DisplayId { get; set; }

		public string DisplayName { get; set; }
	}
}
