/*
 * Holds helpers for the tests: an inactive-first spawner, and two loopback servers that the code
 * under test talks to. Both servers take a free port from the OS and answer on a background thread
 * until disposed. The HTTP server hands each request and its UTF-8 body to a callback, counts hits
 * per path and returns 404 when the callback gives null. The TCP server hands each connection's
 * reader to a callback and writes back the string it returns.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Velvero.Tests
{
    static class TestSupport
    {
        /// <summary>Creates an inactive object with T, lets Setup fill its fields, then wakes it.</summary>
        public static T Spawn<T>(string Name, Action<T> Setup = null) where T : Component
        {
            var go = new GameObject(Name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            Setup?.Invoke(component);
            go.SetActive(true);
            return component;
        }
    }

    /// <summary>HTTP endpoint on 127.0.0.1 at a free port, bound at construction: Answer gets the
    /// request and its body; null answers 404. Counts requests per path.</summary>
    sealed class TestHttpServer : IDisposable
    {
        HttpListener Listener;
        readonly ConcurrentDictionary<string, int> Requests = new ConcurrentDictionary<string, int>();
        public readonly string Url;

        public TestHttpServer(Func<HttpListenerRequest, string, string> Answer)
            : this((r, body) => Answer(r, body) is string s ? Encoding.UTF8.GetBytes(s) : null) { }

        public TestHttpServer(Func<HttpListenerRequest, string, byte[]> Answer)
        {
            // The picked port may be taken before HttpListener binds it: then pick another.
            for (int tries = 0; ; tries++)
            {
                // Port 0 lets the OS pick a free port; the probe is stopped at once so
                // HttpListener can take it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                Listener = new HttpListener();
                Listener.Prefixes.Add(Url);
                try { Listener.Start(); break; }
                catch (HttpListenerException) when (tries < 10) { }
            }
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c;
                    // GetContext throws once Dispose closes the listener, which ends the thread.
                    try { c = Listener.GetContext(); } catch { return; }
                    try
                    {
                        // Counted by absolute path, before the body is read or answered.
                        Requests.AddOrUpdate(c.Request.Url.AbsolutePath, 1, (_, n) => n + 1);
                        string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        byte[] reply = Answer(c.Request, body);
                        if (reply == null) c.Response.StatusCode = 404;
                        reply ??= Encoding.UTF8.GetBytes("not found");
                        // Failed answers are sent with the "not found" body and status 404.
                        c.Response.OutputStream.Write(reply, 0, reply.Length);
                        c.Response.Close();
                    }
                    catch { c.Response.Abort(); }
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Returns 0 for a path that was never requested.
        /// </summary>
        public int Count(string Path) => Requests.TryGetValue(Path, out var n) ? n : 0;

        public void Dispose() => Listener.Close();
    }

    /// <summary>Raw TCP server on 127.0.0.1 at a free port: per connection, Answer reads the
    /// request (5 s read timeout) and its reply is written back, until disposed.</summary>
    sealed class TestTcpServer : IDisposable
    {
        readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        volatile bool Stopped;
        public readonly ushort Port;

        public TestTcpServer(Func<StreamReader, string> Answer)
        {
            Listener.Start();
            // The port the OS picked, read once the listener has started.
            Port = (ushort)((IPEndPoint)Listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (!Stopped)
                {
                    try
                    {
                        // Clients are served one at a time, and disposing the client closes the
                        // connection after the reply.
                        using var client = Listener.AcceptTcpClient();
                        var stream = client.GetStream();
                        // A client that never sends makes the read throw after 5 seconds, so it
                        // cannot hold the only serving thread forever.
                        stream.ReadTimeout = 5000;
                        var reply = Encoding.UTF8.GetBytes(Answer(new StreamReader(stream, Encoding.UTF8)));
                        stream.Write(reply, 0, reply.Length);
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stopped is set before the listener stops, so the failed accept it causes ends the loop.
        /// </summary>
        public void Dispose() { Stopped = true; Listener.Stop(); }
    }
}
