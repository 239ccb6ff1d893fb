/*
 * Wraps two calls of the gRPC DynamicParametersService and turns each response into a status and
 * property list pair. Each request carries the unit uid, a per-client deadline and the caller's
 * cancellation token. Cancellation, whether local or reported by gRPC, becomes a status value
 * instead of an exception: Unknown for dynamic parameters and Accessible for device additional
 * data. Other RPC failures are logged and returned as Error.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace DRAREREX.BusinessLayer.NblServices
{
    public class DynamicParametersServiceProxy : IDynamicParametersServiceProxy
    {
        #region Injections

        private readonly IRootContainer _root;

        #endregion

        #region Constructors

        public DynamicParametersServiceProxy(IRootContainer root)
        {
            _root = root;
        }

        #endregion


        #region Properties

        /// <summary>
        /// A stored value set by callers; neither call below reads it.
        /// </summary>
        public string SelectedElementUid { get; set; }

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DynamicParametersServiceProxy>();
           
        #endregion

        #region Public Methods

        public async Task<(AcquireDynamicParametersResponse.Types.EStatus, IList<PropertyDescriptor>)> AcquireDynamicParametersAsync(string uid, CancellationToken token)
        {
            try
            {
                // The null argument is the call headers, and the deadline comes from the deadline
                // service for this client.
                var response = await _root.Grpc.ExecuteAsync<DynamicParametersService.DynamicParametersServiceClient, AcquireDynamicParametersResponse>(
                    client => client.AcquireDynamicParametersAsync(new AcquireDynamicParametersRequest { Uid = uid }, null, _root.DeadlineService.Deadline(client), token)
                    ).ConfigureAwait(false);

                return (response.Status, response.Properties);
            }
            catch (TaskCanceledException)
            {
                // Cancellation is reported as Unknown with no properties and is not logged.
                return (AcquireDynamicParametersResponse.Types.EStatus.Unknown, null);
            }
            catch (Grpc.Core.RpcException ex)
            {
                // gRPC reports a cancelled call as an RpcException with StatusCode.Cancelled, and
                // this is handled the same way as local cancellation.
                if (ex.StatusCode == Grpc.Core.StatusCode.Cancelled)
                {
                    return (AcquireDynamicParametersResponse.Types.EStatus.Unknown, null);
                }

                // Other RPC failures are logged and returned as Error; exceptions of other kinds
                // propagate to the caller.
                Log.Error(ex, nameof(AcquireDynamicParametersAsync));

                return (AcquireDynamicParametersResponse.Types.EStatus.Error, null);
            }
        }

        public async Task<(AcquireDeviceAdditionalDataResponse.Types.EStatus, IList<PropertyDescriptor>)> AcquireDeviceAdditionalDataAsync(string uid, CancellationToken token)
        {
            try
            {
                var response = await _root.Grpc.ExecuteAsync<DynamicParametersService.DynamicParametersServiceClient, AcquireDeviceAdditionalDataResponse>(
                    client => client.AcquireDeviceAdditionalDataAsync(new AcquireDeviceAdditionalDataRequest { Uid = uid }, null, _root.DeadlineService.Deadline(client), token)
                    ).ConfigureAwait(false);

                return (response.Status, response.Properties);
            }
            catch (TaskCanceledException)
            {
                // Unlike the call above, cancellation here maps to Accessible with null
                // properties. The device data builder treats Accessible as finished, so a
                // cancelled request ends its retries without applying any data.
                return (AcquireDeviceAdditionalDataResponse.Types.EStatus.Accessible, null);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.StatusCode == Grpc.Core.StatusCode.Cancelled)
                {
                    return (AcquireDeviceAdditionalDataResponse.Types.EStatus.Accessible, null);
                }

                Log.Error(ex, nameof(AcquireDeviceAdditionalDataAsync));

                return (AcquireDeviceAdditionalDataResponse.Types.EStatus.Error, null);
            }
        }        

        #endregion
    }
}
