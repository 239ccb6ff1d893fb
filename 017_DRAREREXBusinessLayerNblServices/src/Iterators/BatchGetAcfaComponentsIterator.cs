/*
 * Fetches ACFA components in a batch over a server-streaming DomainService call and passes each
 * received item through Transform before it is exposed. Transform fills a missing ObjectType from
 * the component's Type enum, pairing the enum name with a localized display name.
 */
namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Threading;
    using Norvivio.Bl.Domain;
    using Contracts;
    using Contracts.Connection;
    using Framework.UI.LocalizableResources;

    public class BatchGetAcfaComponentsIterator : BaseAsyncStreamingIterator<AcfaComponent, BatchGetAcfaComponentsRequest, BatchGetAcfaComponentsResponse>
    {
        public BatchGetAcfaComponentsIterator(IRootContainer root, BatchGetAcfaComponentsRequest request, CancellationToken token)
            : base(root, request, token) {}

        /// <summary>
        /// Items of the latest streamed response, or null before any response has arrived.
        /// </summary>
        protected override IEnumerable<AcfaComponent> CurrentItems => Response?.Items;

        protected override string RequestToString()
        {
            // The log text reports only how many items were requested, not which ones.
            return $"items={Request.Items.Count}";
        }

        protected override AcfaComponent Transform(AcfaComponent item)
        {
            // Only a null ObjectType is filled in, and one sent by the server is kept. For a
            // Sensor component, Name becomes the enum text and DisplayName becomes the localized
            // Sensor string.
            item.ObjectType ??= new AcfaObjectType
                                {
                                    Name        = item.Type.ToString(),
                                    DisplayName = toLocalizedString(item.Type)
                                };
            return item;
        }
        
        protected override IStreamCall<BatchGetAcfaComponentsResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            // The request, deadline and token go into the streaming call, and the channel that
            // serves it is reported back through channelId.
            return Root.Grpc.GetStreamingCall<DomainService.DomainServiceClient, BatchGetAcfaComponentsResponse>(
                grpc => grpc.Client.BatchGetAcfaComponents(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }

        /// <summary>
        /// Enum values outside the ten listed fall back to their enum name.
        /// </summary>
        private static string toLocalizedString(EAcfaComponentType type) => type switch  {
            EAcfaComponentType.Acfa => StringResources.EAcfaComponentType_Acfa,
            EAcfaComponentType.Controller => StringResources.EAcfaComponentType_Controller,
            EAcfaComponentType.Loop => StringResources.EAcfaComponentType_Loop,
            EAcfaComponentType.Reader => StringResources.EAcfaComponentType_Reader,
            EAcfaComponentType.Sensor => StringResources.EAcfaComponentType_Sensor,
            EAcfaComponentType.Relay => StringResources.EAcfaComponentType_Relay,
            EAcfaComponentType.Lock => StringResources.EAcfaComponentType_Lock,
            EAcfaComponentType.Area => StringResources.EAcfaComponentType_Area,
            EAcfaComponentType.GroupArea => StringResources.EAcfaComponentType_GroupArea,
            EAcfaComponentType.Fence => StringResources.EAcfaComponentType_Fence,
            _ => type.ToString()
        };
    }
}
