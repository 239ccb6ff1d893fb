/*
 * Defines one parameterless Build operation that returns nothing.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal interface IUnitLinkBuilder
    {
        void Build();
    }
}
