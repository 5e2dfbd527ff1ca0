/*
 * Core reactive contracts: observables and observers, cancelable disposables, connectable and
 * optimized observables, event-pattern pairs, a message broker, progress reporting and reactive
 * properties.
 */
using System;
using System.Collections;

namespace UniRx
{
    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    /// <summary>
    /// Inside namespace UniRx this name resolves to this declaration and not to
    /// System.IObservable&lt;T&gt;, even with using System, so the two are distinct types; the same
    /// holds for IObserver&lt;T&gt; and IProgress&lt;T&gt;.
    /// </summary>
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    /// <summary>
    /// Under the usual Rx grammar an observer receives any number of OnNext calls, then at most one
    /// OnError or OnCompleted.
    /// </summary>
    public interface IObserver<T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }

    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    public interface IOptimizedObservable<T> : IObservable<T>
    {
        bool IsRequiredSubscribeOnCurrentThread();
    }

    public interface IEventPattern<TSender, TEventArgs>
    {
        TSender Sender { get; }
        TEventArgs EventArgs { get; }
    }

    public interface IMessageBroker
    {
        void Publish<T>(T message);
        IObservable<T> Receive<T>();
    }

    public interface IProgress<T>
    {
        void Report(T value);
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IObservable<T>
    {
        /// <summary>
        /// The new modifier hides the inherited read-only Value and adds a setter, so code that
        /// holds only IReadOnlyReactiveProperty&lt;T&gt; sees the getter alone.
        /// </summary>
        new T Value { get; set; }
    }

    public interface IStructuralComparable
    {
        /// <summary>
        /// The caller supplies the comparer, so the same instance can be ordered in different ways.
        /// </summary>
        int CompareTo(object other, IComparer comparer);
    }

    internal interface ITuple
    {
        string ToString();
    }
}
