/*
 * Holds an STicket passed to its constructor; the class exposes no members that read it.
 */
namespace DRAREREX.BusinessLayer.Model
{
    using garvito.ngp.BusinessLayer;

    public class InactiveHost
    {
        private readonly STicket _ticket;

        public InactiveHost(STicket ticket)
        {
            _ticket = ticket;
        }
    }
}
