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

        /// <summary>The storage volumes (files, folders, drives) of the archive (older business-layer root).</summary>
        ICollection<RemoteFile> VolumeFiles { get; }

        /// <summary>Formats one of the archive's volumes (older business-layer root).</summary>
        void FormatVolume(RemoteFile file);

        /// <summary>Whether the camera records into this archive.</summary>
        bool IsLinkedTo(DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter camera);

        /// <summary>Links the camera to the archive (older business-layer root).</summary>
        void AddCamera(ICamera camera);

        /// <summary>Unlinks the camera from the archive (older business-layer root).</summary>
        void RemoveCamera(ICamera camera);
    }
}
