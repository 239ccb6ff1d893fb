/*
 * Request subtype with no members beyond the Request base class.
 */
namespace Drarerex.FaceService.Contract.Requests
{
    public class Recognition : Request
    {
    }
}
