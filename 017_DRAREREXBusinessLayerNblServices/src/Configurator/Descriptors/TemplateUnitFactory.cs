using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// The factory of a unit made from its template as the server gives it (the node's units without a factory of
    /// their own).
    /// </summary>
    public class TemplateUnitFactory : BaseUnitFactory
    {
        public TemplateUnitFactory(IConfigUnit configUnit)
            : base(configUnit)
        {
        }
    }
}
