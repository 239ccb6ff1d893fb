/*
 * Streams domain components as DynamicData change sets keyed by string. A filter text observable
 * drives the stream, with optional next-page, predicate and reapply signals, and InProgress
 * reports activity. The generic form narrows the stream to one component type.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;
using DynamicData;
using Grpc.Core;
using System;
using NS = Norvivio.Bl.Domain;
using System.Reactive;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IComponentDataSource : IDisposable
    {
        IObservable<IChangeSet<IBaseComponent, string>> Connect(IObservable<string> filterChanged,
            IObservable<Unit> nextPageRequired = null,
            Func<IBaseComponent, bool> predicate = null,
            IObservable<Unit> reapplyFilter = null);

        IObservable<bool> InProgress { get; }
    }

    public interface IComponentDataSource<T> : IComponentDataSource where T : IBaseComponent
    {
        IObservable<IChangeSet<T, string>> Connect(IObservable<string> filterChanged,
            IObservable<Unit> nextPageRequired = null,
            Func<T, bool> predicate = null,
            IObservable<Unit> reapplyFilter = null);        
    }
}
