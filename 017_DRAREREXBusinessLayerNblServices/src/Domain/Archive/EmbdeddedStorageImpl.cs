/*
 * Exposes an archive binding as an embedded-storage data source. The constructor hands the
 * binding's archive access point, the binding itself and the root container to
 * ArchiveDataSourceImpl, which supplies the data-source behaviour. This class adds the
 * INblEmbeddedStorage surface on top of it.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Impl;
using System;
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Impl;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{    
    internal class EmbdeddedStorageImpl : ArchiveDataSourceImpl, INblEmbeddedStorage
    {
        /// <summary>
        /// binding.Archive is dereferenced before the base constructor runs, so a binding without
        /// an archive fails here. The access point passed on is the archive's, not the binding's.
        /// </summary>
        public EmbdeddedStorageImpl(ArchiveBinding binding, IRootContainer root)
            :base(binding.Archive.AccessPoint, binding, root)
        {
            
        }

        public event EventHandler<EquipmentEventArgs> EquipmentEvent;

        public event EventHandler<EmbeddedStorageErrorEventArgs> NotifyError;

        public IEnumerable<IVideoComponent> GetAllSourceComponent()
        {
            throw new NotImplementedException();
        }

        public ISettings GetSettings()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IVideoComponent> GetSourceComponentBy(IArchiveBinding binding)
        {
            throw new NotImplementedException();
        }

        public IServiceComponent ServiceComponent
        {
            get { throw new NotImplementedException(); }
        }

        public IHost Host
        {
            get { throw new NotImplementedException(); }
        }

        public EEquipmentEventType TypeLastEquipmentEvent
        {
            get { throw new NotImplementedException(); }
        }
    }
}
