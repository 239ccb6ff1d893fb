using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The events an older detector sends (111 SameDetectorCreator points a copied macro's condition at the first).
    /// </summary>
    public partial interface IDetector2
    {
        IEnumerable<IDetector2Event> Events { get; }
    }
}
