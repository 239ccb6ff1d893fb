using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// The factory of a detector's visual elements: the configuration unit's properties as they come.
    /// </summary>
    public class VisualElementUnitFactory : BaseUnitFactory, IVisualElementUnitFactory
    {
        public VisualElementUnitFactory(IConfigUnit configUnit) : base(configUnit)
        {
        }
    }
}
