using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace Norvivio.Bl.Config
{
    /// <summary>
    /// The client's side of a similar unit (017's ListSimilarUnitsIterator, 111's similar-units lists): the node it was
    /// listed on, and its identity for display and sorting.
    /// </summary>
    public sealed partial class SimilarUnit
    {
        public string NodeName { get; set; }

        public ComponentIdentity Identity => new ComponentIdentity((UnitType)Type, Uid, DisplayId, DisplayName);
    }
}
