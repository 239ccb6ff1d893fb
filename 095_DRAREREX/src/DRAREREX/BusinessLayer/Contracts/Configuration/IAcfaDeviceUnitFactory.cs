/*
 * Creates configuration units beneath a parent given by uid and unit type, with an internal type,
 * and raises property changes.
 */
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IAcfaDeviceUnitFactory: IUnitFactory, INotifyPropertyChanged
    {
        string ParentUid { get; }

        Configurator.UnitType ParentType { get; }

        string InternalType { get; }

        Norvivio.Bl.Config.Unit Create();
    }
}
