/*
 * Lets an entity expose its billboard style through GetStyle.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using DRAREREX.System.Map.Contracts;

    internal interface IHasStyle
    {
        IBillboardStyle GetStyle();
    }

}
