/*
 * Metadata item with no members beyond its inherited Uid.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.FaceMetadata
{
    [DataContract]
    public class Category : Metadata
    {
    }
}
