/*
 * Lets an object hand out the dynamic properties container that holds its values.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal interface ISupportDynamicProperties
    {
        IDynamicPropertiesContainer DynamicPropertiesContainer { get; }
    }
}
