// Stand-in for the server's licence service: there is no licence key here and none can be set, so every answer
// refuses (no key, no restrictions, launching not possible, distributing and dropping a key fail).
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.License;
using LicenseStatus = Norvivio.Bl.License.Status;

namespace NgpServer
{
    internal class LicenseServiceImpl : LicenseService.LicenseServiceBase
    {
        private const string NO_LICENSE = "No licence key is installed.";
        private readonly State _state;

        public LicenseServiceImpl(State state)
        {
            _state = state;
        }

        private static LicenseStatus refused => new LicenseStatus { Code = (int)StatusCode.FailedPrecondition, Message = NO_LICENSE };

        public override Task<LicenseKeyResponse> LicenseKey(LicenseKeyRequest request, ServerCallContext context)
        {
            return Task.FromResult(new LicenseKeyResponse());
        }

        public override Task<RestrictionsResponse> Restrictions(RestrictionsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new RestrictionsResponse { Restrictions = new Restrictions(), AvailableRestrictions = new Restrictions() });
        }

        public override Task<GetGlobalRestrictionsResponse> GetGlobalRestrictions(GetGlobalRestrictionsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetGlobalRestrictionsResponse { Constraints = new Constraints() });
        }

        public override Task<IsPossibleToLaunchResponse> IsPossibleToLaunch(IsPossibleToLaunchRequest request, ServerCallContext context)
        {
            return Task.FromResult(new IsPossibleToLaunchResponse { IsPossible = false, Error = refused });
        }

        public override Task<LicenseKeyInfoResponse> LicenseKeyInfo(LicenseKeyInfoRequest request, ServerCallContext context)
        {
            return Task.FromResult(new LicenseKeyInfoResponse { Error = refused });
        }

        public override Task<GetDomainLicenseKeyInfoResponse> GetDomainLicenseKeyInfo(GetDomainLicenseKeyInfoRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetDomainLicenseKeyInfoResponse
            {
                Responses =
                {
                    new GetDomainLicenseKeyInfoResponse.Types.NodeResponse
                    {
                        Node = _state.Node.Status.NodeName,
                        RpcFailure = new Google.Rpc.Status { Code = (int)StatusCode.FailedPrecondition, Message = NO_LICENSE }
                    }
                }
            });
        }

        public override Task<DistributeLicenseKeyResponse> DistributeLicenseKey(DistributeLicenseKeyRequest request, ServerCallContext context)
        {
            return Task.FromResult(new DistributeLicenseKeyResponse { Distributed = false, Error = refused });
        }

        public override Task<DropLicenseKeyResponse> DropLicenseKey(DropLicenseKeyRequest request, ServerCallContext context)
        {
            return Task.FromResult(new DropLicenseKeyResponse { Dropped = false, Error = refused });
        }

        public override Task CreateLicenseDocument(CreateLicenseDocumentRequest request, IServerStreamWriter<CreateLicenseDocumentResponse> responseStream, ServerCallContext context)
        {
            throw new RpcException(new Grpc.Core.Status(StatusCode.FailedPrecondition, NO_LICENSE));
        }
    }
}
