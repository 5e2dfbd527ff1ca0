/*
 * Shared UniRx enums for count changes, frame timing, main-thread dispatch phases and notification
 * kinds.
 */
namespace UniRx
{
    public enum CountChangedStatus
    {
        Increment,
        Decrement,
        Empty,
        /// <summary>
        /// Max (3) comes after Increment, Decrement and Empty, so it can serve as a count.
        /// </summary>
        Max,
    }

    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame,
    }

    public enum MainThreadDispatchType
    {
        Update,
        FixedUpdate,
        EndOfFrame,
        GameObjectUpdate,
        LateUpdate,
        AfterUpdate,
    }

    /// <summary>
    /// One kind for each IObserver&lt;T&gt; callback, in the same order as their names.
    /// </summary>
    public enum NotificationKind
    {
        OnNext,
        OnError,
        OnCompleted,
    }
}
