using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An input or output channel of an IO device.
    /// </summary>
    public interface IIoDeviceChannel : IComponent
    {
        /// <summary>The channel's rays (inputs).</summary>
        IEnumerable<IRay> Rays { get; }

        /// <summary>The channel's relays (outputs).</summary>
        IEnumerable<IRelay> Relays { get; }
    }
}
