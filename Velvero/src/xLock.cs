/*
 * Wraps Monitor locking with an optional deadlock tracer. With UseTraceDeadLock off, Lock and
 * Unlock are plain Monitor.Enter and Monitor.Exit. With it on, each thread keeps a stack of
 * descriptions of the locks it holds: Lock pushes one and Unlock pops one. A wait longer than a
 * minute dumps every stack to the console and DeadLock.log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Velvero;


namespace Velvero
{
    public class xLock
    {
        static public Boolean UseTraceDeadLock = false;
        const  int  MAX_PROCESS_TIMEOUT = 1000000;
        static private Dictionary<int, Stack<string>> sLockStack = new Dictionary<int, Stack<string>>();
        public xLock() { }

        static public Boolean Lock(Object LockObject)
        {
            if(!UseTraceDeadLock)
            {
                Monitor.Enter(LockObject);
                return true;
            }

            lock (sLockStack)
            {
                int tid = Thread.CurrentThread.ManagedThreadId;
                if (!sLockStack.ContainsKey(tid))
                    sLockStack[tid] = new Stack<string>();

                // Entries carry the thread id padded to five digits, so thread 42 is written as
                // 00042, plus the caller's position from xDebug.CallFunctionPos.
                sLockStack[tid].Push(xString.ToString(tid.ToString("d05"),"| Lock(", LockObject.GetType().Name, ") <= ", xDebug.CallFunctionPos(2, true)));
            }

            // Waits up to 60000 ms; the dump below runs only on timeout.
            if (!Monitor.TryEnter(LockObject, 60000))
            {
                lock (sLockStack)
                {
                    var LogFile = "DeadLock.log";

                    xConsole.WriteColor("DeadLock ", ConsoleColor.Red, ConsoleColor.Black);
                    xDebug.Dump("DeadLock [" + xTime.GmtNowToString() + "]", LogFile);

                    if (sLockStack.Count > 0)
                    {
                        foreach (var tLockStack in sLockStack.Values)
                        {
                            // Popping empties each stack, so the dump consumes the recorded
                            // entries.
                            while (tLockStack.Count > 0)
                            {
                                var Message = tLockStack.Pop();
                                xConsole.WriteColor(Message, ConsoleColor.Red, ConsoleColor.Black);
                                xDebug.Dump(Message, LogFile);
                            }
                        }
                    }

                    // The thread then sleeps forever while still holding sLockStack, so every
                    // other traced Lock or Unlock blocks as well.
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            return true;
        }

        static public Boolean Unlock(Object LockObject, bool IsLock = true)
        {
            // Passing false skips the release entirely; the method returns false in every case.
            if (IsLock)
            {
                try  
                {
                    // A lock taken before tracing was switched on has no recorded entry; it is
                    // released all the same.
                    if(UseTraceDeadLock)
                    {
                        lock (sLockStack)
                        {
                            int tid = Thread.CurrentThread.ManagedThreadId;
                            if(sLockStack.TryGetValue(tid, out var tLockStack))
                            {
                                tLockStack.Pop();
                                if(tLockStack.Count == 0)
                                    sLockStack.Remove(tid);
                            }
                        }
                    }
           
                    // An exception here, such as releasing a lock the thread does not hold, is
                    // logged rather than rethrown.
                    Monitor.Exit(LockObject);                
                }
                catch (Exception ex) {xConsole.WriteColor("error : Unlock=" +LockObject+":"+ex, ConsoleColor.Red, ConsoleColor.Black);}
            }
            return false;
        }
    }
}
