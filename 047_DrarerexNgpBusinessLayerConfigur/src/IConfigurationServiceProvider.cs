/*
 * Extends the standard IServiceProvider lookup with direct access to a unit type registry.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public interface IConfigurationServiceProvider: IServiceProvider
    {
        IUnitTypeRegistry UnitTypeRegistry { get; }
    }

}
