/*
 * Contract for updating generic properties from JSON text at a child index.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic
{
    public interface IGenericPropertiesHolder
    {
        void UpdateGenericProperties(string jsonData, int childIndex);
    }   
}
