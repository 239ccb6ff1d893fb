/*
 * Base status payload: Status defaults to OK and Description to empty, and CreateError builds an
 * ERROR response that carries the given description.
 */
namespace DRAREREX.Application.Common
{
	public class Response
	{
		public const string STATE_OK = "OK";
		public const string STATE_ERROR = "ERROR";

		public const string STATE_ALREADY_REPORTED = "ALREADY REPORTED";

		public string Status { get; set; } = STATE_OK;
		public string Description { get; set; } = string.Empty;

		public static Response CreateError(string description) => new Response{Status = STATE_ERROR, Description = description};
	}
}
