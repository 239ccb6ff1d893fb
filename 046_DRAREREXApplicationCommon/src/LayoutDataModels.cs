/*
 * Data carriers pairing an id with a name for layouts and groups; each response type adds an array
 * of them to the Response status fields.
 */
namespace DRAREREX.Application.Common
{
	public class LayoutInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	public class GroupInfo
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	public class LayoutResponse : Response
	{
		public LayoutInfo[] LayoutInfo { get; set; }
	}

	public class GroupResponse : Response
	{
		public GroupInfo[] GroupInfo { get; set; }
	}
}
