/*
 * Wraps the gRPC CloudService calls that manage how the server is bound to the cloud. It can read
 * the current binding and proxy settings, change the proxy settings together with the cloud URL,
 * bind with a token, and unbind. Each method passes a client lambda to _root.Grpc.ExecuteAsync,
 * and the class keeps no state of its own.
 */
using Norvivio.Bl.Cloud;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class CloudServiceProxy
    {
        private readonly IRootContainer _root;

        public CloudServiceProxy(IRootContainer root)
        {
            _root = root;
        }

        public async Task<KeyValuePair<BindingData, ProxyConfig>> GetBindingConfigurationAsync()
        {
            var cloudResponse = await _root.Grpc.ExecuteAsync((CloudService.CloudServiceClient client) => client.GetBindingConfigurationAsync(new GetBindingConfigurationRequest
            {
                View = GetBindingConfigurationRequest.Types.EViewMode.Full
            })).ConfigureAwait(false);

            // If the response lacks either part, a default is used instead: binding data with no
            // domain added, or a proxy config of type NoProxy. Callers therefore get non-null
            // values in the pair.
            return new KeyValuePair<BindingData, ProxyConfig>(
                cloudResponse.BindingData ?? new BindingData { IsDomainAdded = false },
                cloudResponse.ProxyConfig ?? new ProxyConfig { Type = ProxyConfig.Types.EProxyType.NoProxy });
        }

        public async Task ChangeProxyConfigurationAsync(ProxyConfig proxyConfig, string cloudUrl)
        {
            await _root.Grpc.ExecuteAsync((CloudService.CloudServiceClient client) =>
                client.ChangeBindingConfigurationAsync(new ChangeBindingConfigurationRequest
                {
                    ProxyConfig = proxyConfig,
                    BindingData = new ChangeBindingData { CloudUrl = cloudUrl.TrimEnd('/') }
                })).ConfigureAwait(false);
        }

        public async Task<EDomainOperationResult> BindServerAsync(string token)
        {
            var bindResponse = await _root.Grpc.ExecuteAsync((CloudService.CloudServiceClient client) => client.BindAsync(new BindRequest {Token = token})).ConfigureAwait(false);
            // The outcome of binding comes back as this enum value, so callers must inspect it.
            return bindResponse.Result;
        }

        public async Task UnBindServerAsync()
        {
            await _root.Grpc.ExecuteAsync((CloudService.CloudServiceClient client) => client.UnbindAsync(new UnbindRequest())).ConfigureAwait(false);
        }
    }
}
