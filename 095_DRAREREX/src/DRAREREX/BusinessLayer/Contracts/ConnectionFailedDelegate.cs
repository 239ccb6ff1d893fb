/*
 * Parameterless callback type, named for a failed connection.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public delegate void ConnectionFailedDelegate();
}
