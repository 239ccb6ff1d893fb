/*
 * Creates detector units of a named type under a parent given by uid and unit type;
 * GetDetectorTypeProperty supplies the property that describes the detector type.
 */
using Norvivio.Bl.Config;
using System.ComponentModel;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IDetectorUnitFactory : IUnitFactory, INotifyPropertyChanged
    {
        string ParentUid { get; }
        Configurator.UnitType ParentType { get; }

        Unit Create(string detectorType);

        PropertyDescriptor GetDetectorTypeProperty();
    }
}
