using System;

namespace DRAREREX.BusinessLayer.NblServices.Configurator
{
    /// <summary>
    /// A configurator of one family of configuration units (see BaseConfigurator); the
    /// configuration service proxy holds one of each.
    /// </summary>
    public interface IUnitConfigurator : IDisposable
    {
    }
}
