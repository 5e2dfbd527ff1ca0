using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class AssetTests
    {
        // Serves Files on 127.0.0.1 at a free port, 404 for any other path, and counts requests per path.
        sealed class FileServer : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public readonly ConcurrentDictionary<string, int> Requests = new ConcurrentDictionary<string, int>();
            public readonly string Url;

            public FileServer()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port;
                listener.Prefixes.Add(Url + "/");
                listener.Start();
                Task.Run(Serve);
            }

            async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    var path = context.Request.Url.AbsolutePath;
                    Requests.AddOrUpdate(path, 1, (_, n) => n + 1);
                    if (Files.TryGetValue(path, out var body))
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }

            public int Count(string path) => Requests.TryGetValue(path, out var n) ? n : 0;

            public void Dispose() => listener.Close();
        }

        static byte[] Png(int width, int height) =>
            new Texture2D(width, height, TextureFormat.RGBA32, false).EncodeToPNG();

        static void Managers()
        {
            var go = new GameObject("Managers");
            go.AddComponent<xAssetManager>();
            go.AddComponent<xFileCacheManager>();
        }

        static xMaterialTextureLoader Loader(string url, bool useFileCache)
        {
            var go = new GameObject("Image");
            go.SetActive(false);
            go.AddComponent<Renderer>().sharedMaterial = new Material("Standard");
            var loader = go.AddComponent<xMaterialTextureLoader>();
            loader.UseExternal = true;
            loader.URL = url;
            loader.UseFileCache = useFileCache;
            go.SetActive(true);
            Assert.True(EngineHost.RunUntil(() => !loader.IsLoading));
            return loader;
        }

        static Texture Shown(xMaterialTextureLoader loader) => loader.GetComponent<Renderer>().material.mainTexture;

        [Fact]
        public void MaterialTextureLoaderSetsTheDownloadedImage()
        {
            EngineHost.Reset();
            using var server = new FileServer();
            server.Files["/img.png"] = server.Files["/plain.png"] = Png(4, 3);
            Managers();
            xFileCacheManager.I.ClearAllFiles();

            var first = Loader(server.Url + "/img.png", true);
            Assert.Equal(4, Shown(first).width);
            Assert.Equal(3, Shown(first).height);
            Assert.True(File.Exists(Application.persistentDataPath + "/Caches/" + server.Url.Substring("http://".Length) + "/img.png"));

            // A second loader of the same URL takes the asset from the memory cache.
            var second = Loader(server.Url + "/img.png", true);
            Assert.Same(first.Asset, second.Asset);
            Assert.Same(first.Asset, Shown(second));
            Assert.Equal(1, server.Count("/img.png"));

            // Once both are gone, the next load reads the cached file.
            UnityEngine.Object.Destroy(first.gameObject);
            UnityEngine.Object.Destroy(second.gameObject);
            EngineHost.Step();
            var third = Loader(server.Url + "/img.png", true);
            Assert.StartsWith("file://", third.LoadURL);
            Assert.Equal(4, Shown(third).width);
            Assert.Equal(1, server.Count("/img.png"));

            // Without the file cache the downloaded image is used, and no file is written.
            var plain = Loader(server.Url + "/plain.png", false);
            Assert.Equal(4, Shown(plain).width);
            Assert.Equal(1, server.Count("/plain.png"));
            Assert.False(File.Exists(xFileCacheManager.I.GetCacheName(plain.URL)));
        }

        [Fact]
        public void DownloadManagerWritesQueuedFiles()
        {
            EngineHost.Reset();
            using var server = new FileServer();
            server.Files["/a.bin"] = new byte[] { 1, 2, 3 };
            server.Files["/b.bin"] = new byte[] { 4, 5, 6, 7 };
            var dir = Path.Combine(Path.GetTempPath(), "velvero-dl-" + Guid.NewGuid().ToString("N"));
            var go = new GameObject("Downloads");
            var manager = go.AddComponent<xUnityDownloadManager>();
            go.SendMessage("Reset");
            var done = new Dictionary<string, bool>();
            xUnityHttpDownloader.DelegateComplete onComplete = (d, name) => done[(string)name] = d.IsSuccess;

            foreach (var name in new[] { "a.bin", "b.bin", "missing.bin" })
                Assert.True(manager.Download(true, server.Url + "/" + name, Path.Combine(dir, name), 0, null, null, onComplete, name));
            Assert.True(EngineHost.RunUntil(() => done.Count == 3));

            Assert.True(done["a.bin"] && done["b.bin"]);
            Assert.Equal(server.Files["/a.bin"], File.ReadAllBytes(Path.Combine(dir, "a.bin")));
            Assert.Equal(server.Files["/b.bin"], File.ReadAllBytes(Path.Combine(dir, "b.bin")));
            Assert.False(done["missing.bin"]);
            Assert.False(File.Exists(Path.Combine(dir, "missing.bin")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ResourceLoadsAnEmbeddedImage()
        {
            EngineHost.Reset();
            var texture = xResource.LoadTexture(xResource.LoadStream("tiny.png", typeof(AssetTests)), 1, 1, true);
            Assert.Equal(3, texture.width);
            Assert.Equal(2, texture.height);
        }
    }
}
