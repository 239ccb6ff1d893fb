using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// How a root collection connects its roots: ConnectAsync tries them and makes the one that
    /// connects the main root; disposing it releases the roots it made.
    /// </summary>
    public interface IRootConnectionStrategy : IDisposable
    {
        Task<AuthenticationResult> ConnectAsync();
    }
}
