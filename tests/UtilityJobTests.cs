/*
 * Exercises the utility layer: time conversion, stopwatch and trace timing, locks, thread-safe
 * queues, a mutex and tasks, object pools, log formatting, and reading settings into ServerConfig.
 * Timing checks raise xDebug.LogLevel, read the host's captured log lines, and compare measured
 * durations with lower bounds a few milliseconds under each Thread.Sleep and a loose upper bound.
 * Concurrency checks run through RunThreads and compare totals that come out exact only if access
 * is serialised. Keys and temp file names carry a fresh Guid so no earlier data or file is picked
 * up.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    /// <summary>
    /// Target for xConfig.ReadAppConfig. Port and Rate start at 80 and 1, so a field left at its
    /// default can be told from one read from input.
    /// </summary>
    public class ServerConfig
    {
        public string Host;
        public int Port = 80;
        public bool Secure;
        public float Rate = 1f;
    }

    public class UtilityJobTests
    {
        /// <summary>
        /// Starts Count background threads, each running Body with its own index 0..Count-1, and
        /// fails if any thread does not join within 10 seconds; being background, a hung thread
        /// does not keep the process alive.
        /// </summary>
        static void RunThreads(int Count, Action<int> Body)
        {
            var threads = Enumerable.Range(0, Count).Select(i => new Thread(() => Body(i)) { IsBackground = true }).ToList();
            threads.ForEach(t => t.Start());
            Assert.All(threads, t => Assert.True(t.Join(10000), "thread did not finish"));
        }

        #region Time
        [Fact]
        public void TimeFormatsParsesAndConvertsSeconds()
        {
            // Seconds since the Unix epoch from the system clock. GmtNow must match within a
            // second, and Now must equal it plus the local UTC offset.
            var unixNow = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            Assert.InRange(xTime.GmtNow() - unixNow, -1, 1);
            Assert.InRange(xTime.Now() - (unixNow + TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds), -1, 1);

            var time = new DateTime(2020, 1, 31, 9, 5, 7, 123);
            Assert.Equal("2020-01-31 09:05:07", xTime.TimeToString(time));
            // TimeToString keeps whole seconds, so the 123 milliseconds are lost on the round
            // trip; the M variants keep them.
            Assert.Equal(time.AddMilliseconds(-123), xTime.StringToTime(xTime.TimeToString(time)));
            Assert.Equal(time, xTime.StringToTimeM(xTime.TimeToStringM(time)));
            // Text in another layout yields DateTime.MinValue rather than an exception.
            Assert.Equal(DateTime.MinValue, xTime.StringToTime("31/01/2020 09:05"));

            // 90061 = 86400 + 3600 + 60 + 1: one day, one hour, one minute and one second.
            Assert.Equal(new TimeSpan(1, 1, 1, 1), xTime.SecondsToTimeSpan(90061));
            Assert.Equal(new TimeSpan(1, 1, 1, 1, 500), xTime.MSecondsToTimeSpan(90061500));
            Assert.Equal("1Days 01h:01m:01s", xTime.TimeToStringEng(xTime.SecondsToTimeSpan(90061)));
            Assert.Equal(new DateTime(2001, 9, 9, 1, 46, 40), xTime.SecondsToDateTime(1000000000));
            Assert.Equal(1000000000L, xTime.DateTimeToSeconds(xTime.SecondsToDateTime(1000000000)));
        }
        #endregion

        #region Timing
        [Fact]
        public void StopWatchTimesSectionsAndAveragesSamplesPerWindow()
        {
            EngineHost.Reset();
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            var key = "Watch" + Guid.NewGuid().ToString("N");
            var watch = new xStopWatch(1.0, key, false, true);
            var data = watch.data;
            double t0 = data.LastUpdateTime;
            // Samples of 0.01, 0.02 and 0.03 s. Only the End at t0 + 2.0 returns true, and the
            // samples are then summarised: min 0.01, peak 0.03, avg (0.01 + 0.02 + 0.03) / 3 =
            // 0.02.
            data.Start(t0); Assert.False(data.End(t0 + 0.01));
            data.Start(t0 + 0.5); Assert.False(data.End(t0 + 0.52));
            data.Start(t0 + 1.97); Assert.True(data.End(t0 + 2.0));
            Assert.Equal(0.02, data.Avg, 5);
            Assert.Equal(0.03, data.Peak, 5);
            Assert.Equal(0.01, data.Min, 5);
            Assert.Contains(EngineHost.Logs, l => l.Contains(key + " : Count=0, Last=0.03000, Min=0.01000, Peak=0.03000, Avg=0.02000"));

            // Same key, same data; an automatic watch takes its sample on dispose.
            Assert.Same(data, new xStopWatch(5, key).data);
            var autoKey = key + "Auto";
            // Disposing the automatic watch records one sample of the block; the 0.015 lower bound
            // leaves slack under the 20 ms sleep.
            using (new xStopWatch(100, autoKey, true)) Thread.Sleep(20);
            var auto = new xStopWatch(100, autoKey).data;
            Assert.Equal(1, auto.CheckCount);
            Assert.InRange(auto.Last, 0.015, 5);

            Thread.Sleep(30);
            // The section length has five decimals; at least the 30 ms slept above lies inside it,
            // so it must be 0.025 or more.
            var section = Regex.Match(data.GetSectionString("Load"), "^" + key + " : Load = (\\d+\\.\\d{5})sec$");
            Assert.True(section.Success);
            var first = double.Parse(section.Groups[1].Value, CultureInfo.InvariantCulture);
            Assert.InRange(first, 0.025, 5);
            // The next section starts where the last one ended.
            Assert.InRange(double.Parse(Regex.Match(data.GetSectionString("Next"), "= (\\S+)sec").Groups[1].Value, CultureInfo.InvariantCulture), 0, first);
        }

        [Fact]
        public void SpeedMeterLogsItsBlockTimeAndTraceDumpsNestedCalls()
        {
            EngineHost.Reset();
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            // Disposing the meter logs the time of its block as "Meter : <seconds>sec".
            using (new xSpeedMeter("Meter"))
                Thread.Sleep(30);
            var meter = EngineHost.Logs.Single(l => l.Contains("Meter : "));
            Assert.InRange(double.Parse(Regex.Match(meter, "Meter : (\\S+)sec").Groups[1].Value, CultureInfo.InvariantCulture), 0.025, 5);

            // Cleared first so the dump holds only the two nested traces below.
            xTrace.Clear();
            using (new xTrace())
                TracedInner();
            Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("SynchronizationLockException"));
            // The watcher thread does not keep a traced program alive.
            Assert.True(((Thread)typeof(xTrace).GetField("sThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).IsBackground);
            var console = Console.Out;
            var output = new StringWriter();
            // DumpConsole writes to Console.Out, so output is captured in a StringWriter and the
            // console restored in finally even if the dump throws.
            Console.SetOut(output);
            try { xTrace.DumpConsole(); } finally { Console.SetOut(console); }
            var lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();
            // Four lines: enter outer, enter inner indented by a tab, leave inner with its elapsed
            // time, and leave outer with no tab.
            Assert.Equal(4, lines.Length);
            Assert.Matches(@"^\d{10}:\d{4}-\d\d-\d\d \d\d:\d\d:\d\d:\d{5}>UtilityJobTests::SpeedMeterLogsItsBlockTimeAndTraceDumpsNestedCalls$", lines[0]);
            Assert.EndsWith("\t>UtilityJobTests::TracedInner", lines[1]);
            Assert.Matches(@"\t<UtilityJobTests::TracedInner=>[\d.]+$", lines[2]);
            Assert.Contains("<UtilityJobTests::SpeedMeterLogsItsBlockTimeAndTraceDumpsNestedCalls=>", lines[3]);
            Assert.DoesNotContain("\t", lines[3]);
            xTrace.DumpConsole();
        }

        static void TracedInner()
        {
            using (new xTrace())
                Thread.Sleep(20);
        }
        #endregion

        #region Locks, queues and pools
        [Fact]
        public void LockAndSyncObjectSerialiseThreads()
        {
            // Each pass runs four threads doing 1000 read, spin, write increments of box[0]
            // between Lock and Unlock; a lost update would leave the total under 4000, and
            // SpinWait widens the gap where one could happen.
            foreach (var trace in new[] { false, true })
            {
                xLock.UseTraceDeadLock = trace;
                try
                {
                    var box = new List<int> { 0 };
                    RunThreads(4, _ =>
                    {
                        for (int i = 0; i < 1000; i++)
                        {
                            xLock.Lock(box);
                            var v = box[0];
                            Thread.SpinWait(5);
                            box[0] = v + 1;
                            Assert.False(xLock.Unlock(box));
                        }
                    });
                    Assert.Equal(4000, box[0]);
                }
                finally
                {
                    // UseTraceDeadLock is static, so it is turned off again even when an assertion
                    // fails.
                    xLock.UseTraceDeadLock = false;
                }
            }

            // A lock taken before tracing was switched on is still released.
            var held = new object();
            xLock.Lock(held);
            xLock.UseTraceDeadLock = true;
            try { xLock.Unlock(held); } finally { xLock.UseTraceDeadLock = false; }
            Assert.False(Monitor.IsEntered(held));

            var owner = new xSyncObject<int>(0);
            int winners = 0;
            // Eight threads race to change 0 into their index + 1; exactly one EqualChange
            // succeeds, so the stored value is that winner's number, 1..8.
            RunThreads(8, i => { if (owner.EqualChange(0, i + 1)) Interlocked.Increment(ref winners); });
            Assert.Equal(1, winners);
            int value = owner;
            Assert.InRange(value, 1, 8);
            // UnequalChange sets the value only when the current one differs from the first
            // argument: value equals itself so nothing changes, 99 differs so it becomes 0.
            Assert.False(owner.UnequalChange(value, 0));
            Assert.True(owner.UnequalChange(99, 0));
            Assert.Equal(0, owner.Value);
        }

        [Fact]
        public void SafeQueueAndStackAcceptItemsFromManyThreads()
        {
            var queue = new xSafeQueue<int>();
            var stack = new xSafeStack<int>();
            RunThreads(4, t =>
            {
                for (int i = 0; i < 500; i++)
                {
                    // t * 1000 + i keeps each thread's 500 values apart, since i stays below 1000.
                    queue.Enqueue(t * 1000 + i);
                    stack.Push(t * 1000 + i);
                }
            });
            Assert.Equal(2000, queue.Count);
            Assert.Equal(2000, stack.Count);

            var taken = new int[4][];
            RunThreads(4, t => taken[t] = Enumerable.Range(0, 500).Select(_ => queue.Dequeue()).ToArray());
            var expected = Enumerable.Range(0, 4).SelectMany(t => Enumerable.Range(t * 1000, 500)).ToArray();
            // Sorted, the four threads' dequeues must equal all 2000 values exactly: none lost and
            // none taken twice.
            Assert.Equal(expected, taken.SelectMany(a => a).OrderBy(v => v).ToArray());
            Assert.Equal(0, queue.Count);
            // An empty queue, and later an empty stack, hand back default(int) instead of
            // throwing.
            Assert.Equal(default(int), queue.Dequeue());

            queue.Enqueue(7); queue.Enqueue(8);
            Assert.Equal(new[] { 7, 8 }, queue.Values);
            Assert.Equal(8, queue[1]);
            // Values[0] is the item Pop returns next, so Values lists the top of the stack first.
            Assert.Equal(stack.Values[0], stack.Pop());
            stack.Clear();
            Assert.Equal(default(int), stack.Pop());
        }

        [Fact]
        public void MutexLetsOneThreadInAtATime()
        {
            var mutex = new xMutex(false);
            int inside = 0, most = 0, total = 0;
            RunThreads(4, _ =>
            {
                for (int i = 0; i < 300; i++)
                {
                    mutex.WaitOne();
                    var now = Interlocked.Increment(ref inside);
                    // most keeps the highest number of threads inside at once; total++ is not
                    // atomic, so reaching 1200 = 4 × 300 also depends on the mutex.
                    if (now > most) most = now;
                    Thread.SpinWait(20);
                    total++;
                    Interlocked.Decrement(ref inside);
                    mutex.ReleaseMutex();
                }
            });
            Assert.Equal(1, most);
            Assert.Equal(1200, total);
        }

        [Fact]
        public void TaskRunsOnAnotherThreadAndHandsBackItsResult()
        {
            int caller = Thread.CurrentThread.ManagedThreadId, worker = 0;
            // Start returns a function; calling it waits for the worker's result, and a second
            // call returns the same 42.
            var result = xTask.Start(() => { worker = Thread.CurrentThread.ManagedThreadId; Thread.Sleep(50); return 42; });
            Assert.Equal(42, result());
            Assert.Equal(42, result());
            Assert.NotEqual(caller, worker);

            // Two threads waiting on one task both get its result.
            int sum = 0;
            var gate = new ManualResetEventSlim();
            var late = xTask.Start(() => { gate.Wait(10000); return 5; });
            var waiters = new[] { 0, 1 }.Select(_ => new Thread(() => Interlocked.Add(ref sum, late())) { IsBackground = true }).ToList();
            waiters.ForEach(t => t.Start());
            // Waits until both waiter threads are blocked, plus 50 ms, before opening the gate, so
            // both already wait when the result comes; each gets 5, making 10.
            Assert.True(SpinWait.SpinUntil(() => waiters.All(t => (t.ThreadState & ThreadState.WaitSleepJoin) != 0), 5000));
            Thread.Sleep(50);
            gate.Set();
            Assert.All(waiters, t => Assert.True(t.Join(5000), "a waiter never returned"));
            Assert.Equal(10, sum);

            // A function that throws hands its exception to every caller.
            var failed = xTask.Start<int>(() => throw new InvalidOperationException("no result"));
            Assert.Throws<InvalidOperationException>(() => failed());
            Assert.Throws<InvalidOperationException>(() => failed());
        }

        /// <summary>
        /// Used only by the pool test, so the static pools for this type hold nothing from other
        /// tests.
        /// </summary>
        public class PooledItem { }

        [Fact]
        public void PoolsHandBackReleasedObjects()
        {
            var item = xObjectPool<PooledItem>.GetObject();
            var kept = item;
            // ReleaseObject nulls the caller's variable; the next GetObject hands back the
            // released item, and the one after it a different one.
            xObjectPool<PooledItem>.ReleaseObject(ref item);
            Assert.Null(item);
            Assert.Same(kept, xObjectPool<PooledItem>.GetObject());
            Assert.NotSame(kept, xObjectPool<PooledItem>.GetObject());

            var array = xObjectsPool<PooledItem>.GetObject(16);
            var keptArray = array;
            Assert.Equal(16, array.Length);
            xObjectsPool<PooledItem>.ReleaseObject(ref array);
            Assert.Null(array);
            // Arrays are pooled by length: a released 16-element array is not handed out for 8,
            // only for 16. Length 0 gives null.
            Assert.NotSame(keptArray, xObjectsPool<PooledItem>.GetObject(8));
            Assert.Same(keptArray, xObjectsPool<PooledItem>.GetObject(16));
            Assert.Null(xObjectsPool<PooledItem>.GetObject(0));

            var foreign = new PooledItem[5];
            var keptForeign = foreign;
            // An array that did not come from GetObject is nulled on release but not handed out
            // later.
            xObjectsPool<PooledItem>.ReleaseObject(ref foreign);
            Assert.Null(foreign);
            Assert.NotSame(keptForeign, xObjectsPool<PooledItem>.GetObject(5));
        }
        #endregion

        #region Logs
        [Fact]
        public void LogsCloseTheirMarkupCarryOneHeaderAndTraceTheCaller()
        {
            EngineHost.Reset();
            xDebug.LogLevel = xDebug.eLogLevel.DebugNormal;
            xDebug.sDepth = 2;
            // Red goes out as an Error and yellow as a Warning, each prefixed by a bold colored
            // tag whose markup is closed.
            xConsole.WriteColor("red", ConsoleColor.Red, ConsoleColor.Black);
            xConsole.WriteColor("yellow", ConsoleColor.Yellow, ConsoleColor.Black);
            Assert.Contains("<b><color=red>ERROR</color></b> : red", EngineHost.LogsOf(LogType.Error));
            Assert.Contains("<b><color=yellow>WARNING</color></b> : yellow", EngineHost.LogsOf(LogType.Warning));

            // xMonoBehaviour's Assert: the header once, naming the method that asserted.
            new GameObject("Hero").AddComponent<LogProbe>();
            EngineHost.Step();
            var errors = EngineHost.LogsOf(LogType.Error);
            Assert.Contains(errors, l => l.Contains("[Velvero] [Hero] [LogProbe] [Start] Target == null"));
            Assert.Contains(errors, l => l.Contains("[Velvero] [Hero] [LogProbe] [Start] no target"));

            // Each call has a fresh Guid key; both calls, with and without an explicit level, must
            // log a line naming this method as the caller.
            xDebug.LogLimit(Guid.NewGuid().ToString(), "limited-a");
            xDebug.LogLimit(xDebug.eLogLevel.Release, Guid.NewGuid().ToString(), "limited-b");
            Assert.Equal(2, EngineHost.Logs.Count(l => l.Contains("limited-") && l.Contains("⇒ UtilityJobTests.LogsCloseTheirMarkupCarryOneHeaderAndTraceTheCaller")));
        }
        #endregion

        #region Configuration
        [Fact]
        public void ReadAppConfigFillsFieldsFromConfigFileCollectionAndArguments()
        {
            var file = Path.Combine(Path.GetTempPath(), "velvero-" + Guid.NewGuid().ToString("N") + ".config");
            // Port comes out 8080, so neither the other section's Port 1 nor the second server
            // section's Port 2 is used; the lowercase host key still fills Host and Unknown is
            // skipped.
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n<configuration>\n" +
                "  <other><add key=\"Port\" value=\"1\"/></other>\n" +
                "  <server>\n    <add key=\"host\" value=\"127.0.0.1\"/>\n    <add key=\"Port\" value=\"8080\"/>\n" +
                "    <add key=\"Unknown\" value=\"x\"/>\n    <add key=\"Secure\" value=\"true\"/>\n  </server>\n" +
                "  <server><add key=\"Port\" value=\"2\"/></server>\n</configuration>\n");
            try
            {
                var fromFile = xConfig.ReadAppConfig<ServerConfig>("server", file);
                Assert.Equal("127.0.0.1", fromFile.Host);
                Assert.Equal(8080, fromFile.Port);
                Assert.True(fromFile.Secure);
                // Rate has no key in the file, so it keeps its default of 1.
                Assert.Equal(1f, fromFile.Rate);
                Assert.Null(xConfig.ReadAppConfig<ServerConfig>("missing", file));
            }
            finally
            {
                File.Delete(file);
            }

            // Keys match fields whatever their case, and "2.5" parses as two and a half.
            var fromCollection = xConfig.ReadAppConfig<ServerConfig>(new NameValueCollection { { "HOST", "localhost" }, { "rate", "2.5" } });
            Assert.Equal("localhost", fromCollection.Host);
            Assert.Equal(2.5f, fromCollection.Rate);
            Assert.Equal(80, fromCollection.Port);
            // A value that cannot be parsed makes the whole call return null.
            Assert.Null(xConfig.ReadAppConfig<ServerConfig>(new NameValueCollection { { "Port", "not-a-number" } }));

            // port and secure are set; host=a=b, with a second '=', leaves Host null, and verbose,
            // with no '=', is skipped without failing the call.
            var fromArgs = xConfig.ReadAppConfig<ServerConfig>(new[] { "port=9000", "host=a=b", "verbose", "secure=True" });
            Assert.Equal(9000, fromArgs.Port);
            Assert.Null(fromArgs.Host);
            Assert.True(fromArgs.Secure);
            // When no argument names a field, null comes back instead of an object of defaults.
            Assert.Null(xConfig.ReadAppConfig<ServerConfig>(new[] { "nothing=1" }));
        }
        #endregion
    }
}
