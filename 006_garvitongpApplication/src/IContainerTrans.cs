using System.Collections.Generic;

namespace garvito.ngp.Application
{
    /// <summary>
    /// IContainer management interface - container of unnamed services, which are only marshalled and
    /// never bound in a naming context.
    /// </summary>
    public interface IContainerTrans : IContainer, ICollection<BaseCorbaService>
    {
    }
}
