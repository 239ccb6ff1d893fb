/*
 * An object with a display id, a display name and combined id-with-name text; the generic form
 * adds a typed value.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IFriendlyNamedObject
	{
		string DisplayIdWithName { get; }
		DisplayId DisplayId { get; set; }
		string DisplayName { get; set; }
	}
	public interface IFriendlyNamedValueObject<T> : IFriendlyNamedObject
	{
		T Value { get; set; }
	}
}
