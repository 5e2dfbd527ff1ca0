/*
 * Sends log text to the Unity console under a shared lock, so calls from several threads are
 * serialized. WriteColor maps the foreground colour to a log level, and ReadLine reads from
 * standard input.
 */
using System;
using System.Threading;
using UnityEngine;

namespace Velvero
{
    public class xConsole
    {
        static private xObject sLock = new xObject();


        public static void Write(String message)
        {
                // Goes through xLock so that, when deadlock tracing is on, this acquisition is
                // recorded too.
                xLock.Lock(sLock);
                try
                {
                    Debug.Log(message);
                }
                catch (ThreadAbortException e)
                {
                    throw e;
                }
                catch
                {
                }
                finally
                {
                    xLock.Unlock(sLock);
                }
        }

        public static void WriteColor(String message, ConsoleColor fcolor, ConsoleColor bcolor)
        {
            Monitor.Enter(sLock);
            try
            {
                // Red becomes an error, Yellow or DarkYellow a warning, and any other colour a
                // plain log; the background colour is not used.
                switch (fcolor)
                {
                case ConsoleColor.Red        : Debug.LogError  ("<b><color=red>ERROR</color></b> : "   +message); break;
                case ConsoleColor.DarkYellow :
                case ConsoleColor.Yellow     : Debug.LogWarning("<b><color=yellow>WARNING</color></b> : "+message); break;
                default                      : Debug.Log       (message); break;
                }
            }
            catch (ThreadAbortException e)
            {
                throw e;
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(sLock);
            }
        }

        public static String ReadLine()
        {
            return System.Console.ReadLine();
        }
    }
}
