/*
 * DisplayResponse extends Response with a DisplayInfo array, each entry flagging the main form.
 */
namespace DRAREREX.Application.Common
{
	public class DisplayInfo
	{
		public string Id{ get; set; }
		public bool IsMainForm{ get; set; }
	}

	public class DisplayResponse : Response
	{
		public DisplayInfo[] DisplayInfo{ get; set; }
	}
}
