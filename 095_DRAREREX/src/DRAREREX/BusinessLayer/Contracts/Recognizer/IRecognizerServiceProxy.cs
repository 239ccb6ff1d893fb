/*
 * Reads recognizer lists and faces from a named node. Faces can be looked up synchronously or
 * asynchronously, and ListCacheChanged reports which list type's cache changed. listIds may be
 * null, which is its default, and the cancellation token defaults to none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Realtimerecognizer;

using Google.Protobuf.WellKnownTypes;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.Recognizer
{
    public interface IRecognizerServiceProxy : IDisposable
    {
        IObservable<EListType> ListCacheChanged { get; }
        Task<IReadOnlyList<IRecognizerList>> GetListsAsync(string nodeName, EListType type,
            string[]? listIds = null, CancellationToken token = default);
        RecognizerFaceInfo GetFaceWithImage(string nodeName, Guid faceId);
        Task<RecognizerFaceInfo> GetFaceWithImageAsync(string nodeName, Guid faceId,
            CancellationToken token = default);
    }
}
