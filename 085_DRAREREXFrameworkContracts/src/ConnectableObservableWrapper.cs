/*
 * Wraps a connectable observable so that disposing the connection returned by Connect also runs a
 * supplied disconnect callback, while subscriptions go straight to the wrapped source.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.Framework.Contracts
{
  public class ConnectableObservableWrapper<T> : IConnectableObservable<T>
  {
    private readonly IConnectableObservable<T> _source;
    private readonly Action _onDisconnect;

    public ConnectableObservableWrapper(IConnectableObservable<T> source, Action onDisconnect) {
      _source = source;
      _onDisconnect = onDisconnect;
    }

    public IDisposable Subscribe(IObserver<T> observer) {
      return _source.Subscribe(observer);
    }

    public IDisposable Connect() {
      var connection = _source.Connect();
      // Disposing the result disposes the source connection and runs the callback, which
      // Disposable.Create invokes at most once.
      return new CompositeDisposable(connection, Disposable.Create(_onDisconnect));
    }
  }
}
