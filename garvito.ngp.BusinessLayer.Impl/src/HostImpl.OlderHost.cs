using System;
using DRAREREX.BusinessLayer.Contracts;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// The older host node's members (IHost.OlderHost.cs): the host's domain; the host agent serves no licence client,
    /// recognizer lists, web server settings or product type of a host.
    /// </summary>
    internal partial class HostImpl
    {
        public IDomain Domain { get; private set; }

        public ILicenseServiceClient LicenseServiceClient
        {
            get { throw new NotSupportedException(); }
        }

        public IHostFaceSearcher FaceSearcher
        {
            get { throw new NotSupportedException(); }
        }

        public IHostLPRSearcher LPRSearcher
        {
            get { throw new NotSupportedException(); }
        }

        public Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable WebServerEx
        {
            get { throw new NotSupportedException(); }
        }

        public ProductType GetProductType()
        {
            throw new NotSupportedException();
        }
    }
}
