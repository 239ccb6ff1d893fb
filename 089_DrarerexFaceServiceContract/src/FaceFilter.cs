/*
 * Abstract Criterion subclass; FromCategories and SimilarityRange derive from it.
 */
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
    [DataContract]
    public abstract class FaceFilter : Criterion
    {}
}
