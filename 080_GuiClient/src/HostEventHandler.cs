/*
 * Declares the callback signature for host events, which carry a HostEventArgs payload.
 */
using garvito.ngp.Common.Config;
using garvito.ngp.Common;

namespace GuiClient {
    internal delegate void HostEventHandler(object sender, HostEventArgs e);
}
