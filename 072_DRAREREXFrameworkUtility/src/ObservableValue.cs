using System.Reactive.Subjects;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// The owner's side of an IObservableValue: OnNext sets the value and tells the subscribers,
    /// and it can itself subscribe to a source as an observer. Disposing it ends the subscriptions.
    /// </summary>
    public class ObservableValue<T> : IObservableValue<T>, IObserver<T>, IDisposable
    {
        private readonly BehaviorSubject<T> _subject;

        public ObservableValue()
            : this(default(T))
        {
        }

        public ObservableValue(T value)
        {
            _subject = new BehaviorSubject<T>(value);
        }

        public T Value => _subject.Value;

        public void OnNext(T value)
        {
            _subject.OnNext(value);
        }

        public void OnError(Exception error)
        {
            _subject.OnError(error);
        }

        public void OnCompleted()
        {
            _subject.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            _subject.Dispose();
        }
    }
}
