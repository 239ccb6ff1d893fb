using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using Norvivio.Bl.Security;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An archive of the domain with the bindings of the sources it records.
    /// </summary>
    public partial interface IArchive : IArchiveDataSource, IComponent
    {
        /// <summary>Whether new cameras are bound to this archive.</summary>
        bool IsDefaultBinding { get; }

        System.Drawing.Color DisplayColor { get; }

        string ArchiveName { get; }

        EArchiveAccess Access { get; }

        event EventHandler Changed;

        IEnumerable<IArchiveBinding> GetAllBindings();

        IEnumerable<T> GetAllBindingsBy<T>() where T : IArchiveBinding;

        T GetBinding<T>(string bindingName) where T : IArchiveBinding;

        IEnumerable<T> GetBindings<T>(string bindingName) where T : IArchiveBinding;

        Task<bool> CheckRandomRecordingSupportAsync(CancellationToken token = default(CancellationToken));
    }
}
