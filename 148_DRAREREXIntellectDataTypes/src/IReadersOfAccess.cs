/*
 * Read-only contract giving an access reader's string identifier, display name and type.
 */
using System;

namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Считыватель доступа 
    /// </summary>
    public interface IReadersOfAccess
    {
        String Id { get; }
        String Name { get; }
        String Type { get; }
    }
}
