/*
 * Scheduler contracts: a clock plus immediate and delayed scheduling, with long-running, periodic
 * and queued work split into separate optional interfaces.
 */
using System;

namespace UniRx
{
    public interface IScheduler
    {
        DateTimeOffset Now { get; }
        IDisposable Schedule(Action action);
        /// <summary>
        /// Each returned IDisposable is the handle for cancelling the action it scheduled.
        /// </summary>
        IDisposable Schedule(TimeSpan dueTime, Action action);
    }

    public interface ISchedulerLongRunning
    {
        /// <summary>
        /// The action receives an ICancelable whose IsDisposed it can check to stop early.
        /// </summary>
        IDisposable ScheduleLongRunning(Action<ICancelable> action);
    }

    public interface ISchedulerPeriodic
    {
        IDisposable SchedulePeriodic(TimeSpan period, Action action);
    }

    public interface ISchedulerQueueing
    {
        /// <summary>
        /// The state is passed beside the action, so Action&lt;T&gt; need not capture it; cancel
        /// allows the queued call to be withdrawn.
        /// </summary>
        void ScheduleQueueing<T>(ICancelable cancel, T state, Action<T> action);
    }
}
