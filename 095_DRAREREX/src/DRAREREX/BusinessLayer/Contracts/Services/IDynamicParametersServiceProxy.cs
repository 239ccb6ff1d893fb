/*
 * Holds a selected element uid and fetches property descriptors for a uid, either as dynamic
 * parameters or as device additional data, each paired with the response's status enum.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface IDynamicParametersServiceProxy
    {
        String SelectedElementUid { set; get; }
        
        Task<(AcquireDynamicParametersResponse.Types.EStatus status, IList<PropertyDescriptor> result)> AcquireDynamicParametersAsync(String uid, CancellationToken token);
        Task<(AcquireDeviceAdditionalDataResponse.Types.EStatus status, IList<PropertyDescriptor> result)> AcquireDeviceAdditionalDataAsync(String uid, CancellationToken token);
    }
}
