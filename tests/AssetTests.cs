/*
 * Tests asset downloading end to end against a local TestHttpServer. Loaders spawned with a URL
 * are stepped frame by frame until IsLoading is false. The tests then assert the texture on the
 * renderer, the memory and file caches, and how many requests the server counted. The manager
 * object is built before any loader, and ClearAllFiles empties the file cache so files left by
 * earlier runs do not turn a download into a file read. Other tests drive xUnityDownloadManager
 * directly through completion callbacks, load an embedded image with xResource, and pick a named
 * asset from a bundle registered with EngineHost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Velvero;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    public class AssetTests
    {
        /// <summary>
        /// Encodes a blank texture of the given size; the tests only check its width and height
        /// after loading.
        /// </summary>
        static byte[] Png(int width, int height) =>
            new Texture2D(width, height, TextureFormat.RGBA32, false).EncodeToPNG();

        static void Managers()
        {
            var go = new GameObject("Managers");
            go.AddComponent<xAssetManager>();
            go.AddComponent<xFileCacheManager>();
        }

        /// <summary>
        /// Gives the object a Renderer with a material for the texture, turns on external loading,
        /// then runs frames until loading ends. The Assert fails the test if RunUntil gives up
        /// first.
        /// </summary>
        static xMaterialTextureLoader Loader(string url, bool useFileCache)
        {
            var loader = Spawn<xMaterialTextureLoader>("Image", l =>
            {
                l.gameObject.AddComponent<Renderer>().sharedMaterial = new Material("Standard");
                l.UseExternal = true;
                l.URL = url;
                l.UseFileCache = useFileCache;
            });
            Assert.True(EngineHost.RunUntil(() => !loader.IsLoading));
            return loader;
        }

        /// <summary>
        /// The texture currently on the renderer's material, which is what the tests treat as the
        /// shown image.
        /// </summary>
        static Texture Shown(xMaterialTextureLoader loader) => loader.GetComponent<Renderer>().material.mainTexture;

        [Fact]
        public void MaterialTextureLoaderSetsTheDownloadedImage()
        {
            EngineHost.Reset();
            var png = Png(4, 3);
            // Only these two paths get image bytes; every other path gets null from the handler.
            using var server = new TestHttpServer((req, _) => req.Url.AbsolutePath is "/img.png" or "/plain.png" ? png : null);
            Managers();
            // Removes cached files from earlier runs, so the first load must download and the
            // request count starts at one.
            xFileCacheManager.I.ClearAllFiles();

            var first = Loader(server.Url + "img.png", true);
            Assert.Equal(4, Shown(first).width);
            Assert.Equal(3, Shown(first).height);
            Assert.True(File.Exists(Application.persistentDataPath + "/Caches/" + server.Url.Substring("http://".Length) + "img.png"));

            // A second loader of the same URL takes the asset from the memory cache.
            var second = Loader(server.Url + "img.png", true);
            Assert.Same(first.Asset, second.Asset);
            Assert.Same(first.Asset, Shown(second));
            // Still one request: the second loader never reached the server.
            Assert.Equal(1, server.Count("/img.png"));

            // Once both are gone, the next load reads the cached file.
            UnityEngine.Object.Destroy(first.gameObject);
            UnityEngine.Object.Destroy(second.gameObject);
            // Object.Destroy takes effect only after a frame, so one Step lets both loaders go
            // before the third starts.
            EngineHost.Step();
            var third = Loader(server.Url + "img.png", true);
            // LoadURL now points at the cached file rather than the server, and the request count
            // stays at one.
            Assert.StartsWith("file://", third.LoadURL);
            Assert.Equal(4, Shown(third).width);
            Assert.Equal(1, server.Count("/img.png"));

            // Without the file cache the downloaded image is used, and no file is written.
            var plain = Loader(server.Url + "plain.png", false);
            Assert.Equal(4, Shown(plain).width);
            Assert.Equal(1, server.Count("/plain.png"));
            // GetCacheName gives the path the cache would use for this URL; nothing must exist
            // there.
            Assert.False(File.Exists(xFileCacheManager.I.GetCacheName(plain.URL)));
        }

        [Fact]
        public void LoaderUsesTheDownloadWhenTheCacheCannotBeWritten()
        {
            EngineHost.Reset();
            var png = Png(4, 3);
            using var server = new TestHttpServer((req, _) => png);
            Managers();
            xFileCacheManager.I.ClearAllFiles();
            // A file where the server's cache folder belongs makes writing the cache fail.
            var blocker = Path.GetDirectoryName(xFileCacheManager.I.GetCacheName(server.Url + "img.png"));
            Directory.CreateDirectory(Path.GetDirectoryName(blocker));
            File.WriteAllBytes(blocker, new byte[1]);
            try
            {
                var loader = Loader(server.Url + "img.png", true);
                Assert.Equal(4, Shown(loader).width);
                Assert.Equal(1, server.Count("/img.png"));
            }
            finally
            {
                // Removes the blocking file so later tests can create the cache folder.
                File.Delete(blocker);
            }
        }

        [Fact]
        public void DownloadManagerWritesQueuedFiles()
        {
            EngineHost.Reset();
            // "missing.bin" is not in the dictionary, so its request gets null from the handler.
            var files = new Dictionary<string, byte[]> { ["/a.bin"] = new byte[] { 1, 2, 3 }, ["/b.bin"] = new byte[] { 4, 5, 6, 7 } };
            using var server = new TestHttpServer((req, _) => files.GetValueOrDefault(req.Url.AbsolutePath));
            var dir = Path.Combine(Path.GetTempPath(), "velvero-dl-" + Guid.NewGuid().ToString("N"));
            var go = new GameObject("Downloads");
            var manager = go.AddComponent<xUnityDownloadManager>();
            // Unity only calls Reset in the editor, so the test sends it by message to run the
            // manager's Reset.
            go.SendMessage("Reset");
            var done = new Dictionary<string, bool>();
            // The file name is passed through the downloader as user data and keys the recorded
            // success.
            xUnityHttpDownloader.DelegateComplete onComplete = (d, name) => done[(string)name] = d.IsSuccess;

            try
            {
                foreach (var name in new[] { "a.bin", "b.bin", "missing.bin" })
                    Assert.True(manager.Download(true, server.Url + name, Path.Combine(dir, name), 0, null, null, onComplete, name));
                Assert.True(EngineHost.RunUntil(() => done.Count == 3));

                Assert.True(done["a.bin"] && done["b.bin"]);
                Assert.Equal(files["/a.bin"], File.ReadAllBytes(Path.Combine(dir, "a.bin")));
                Assert.Equal(files["/b.bin"], File.ReadAllBytes(Path.Combine(dir, "b.bin")));
                Assert.False(done["missing.bin"]);
                // A failed download leaves no file at its target path.
                Assert.False(File.Exists(Path.Combine(dir, "missing.bin")));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ResourceLoadsAnEmbeddedImage()
        {
            EngineHost.Reset();
            // Although 1 and 1 are passed as sizes, the test expects the embedded tiny.png's own
            // size, 3 by 2.
            var texture = xResource.LoadTexture(xResource.LoadStream("tiny.png", typeof(AssetTests)), 1, 1, true);
            Assert.Equal(3, texture.width);
            Assert.Equal(2, texture.height);
        }

        [Fact]
        public void LoaderTakesTheNamedAssetFromADownloadedBundle()
        {
            EngineHost.Reset();
            // The served byte only lets the download succeed. The assets come from what EngineHost
            // has registered for the same URL, and the loader must pick "Sword", not "Shield".
            using var server = new TestHttpServer((req, _) => req.Url.AbsolutePath == "/items.bundle" ? new byte[1] : null);
            Managers();
            var sword = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            EngineHost.RegisterBundleAsset(server.Url + "items.bundle", "Shield", new Texture2D(1, 1, TextureFormat.RGBA32, false));
            EngineHost.RegisterBundleAsset(server.Url + "items.bundle", "Sword", sword);
            var loader = Spawn<xAssetLoader>("Bundle", l =>
            {
                l.UseExternal = true;
                l.UseFileCache = false;
                l.UseAssetBundle = true;
                l.URL = server.Url + "items.bundle";
                l.AssetName = "Sword";
            });
            Assert.True(EngineHost.RunUntil(() => !loader.IsLoading));
            Assert.Same(sword, loader.Asset);
        }

        [Fact]
        public void DownloaderTimesOutAndSleepsInMilliseconds()
        {
            EngineHost.Reset();
            // slow.bin makes the handler sleep 5 s, longer than the 2000 ms timeout set below.
            using var server = new TestHttpServer((req, _) => { if (req.Url.AbsolutePath == "/slow.bin") Thread.Sleep(5000); return new byte[] { 1 }; });
            var dir = Path.Combine(Path.GetTempPath(), "velvero-dl-" + Guid.NewGuid().ToString("N"));
            var go = new GameObject("Downloads");
            var manager = go.AddComponent<xUnityDownloadManager>();
            go.SendMessage("Reset");
            manager.Config.Timeout = 2000;
            manager.Config.SleepTime = 1000;
            var done = new Dictionary<string, (bool, int)>();
            xUnityHttpDownloader.DelegateComplete onComplete = (d, name) => done[(string)name] = (d.IsSuccess, Time.frameCount);
            try
            {
                foreach (var name in new[] { "fast.bin", "slow.bin" })
                    manager.Download(true, server.Url + name, Path.Combine(dir, name), 0, null, null, onComplete, name);
                Assert.True(EngineHost.RunUntil(() => done.Count == 2, 20f));
                // A step sleeps 1 s (60 frames): the fast file ends within a few steps, not after 600 frames each.
                var (fastOk, fastFrame) = done["fast.bin"];
                Assert.True(fastOk && fastFrame < 600, "fast.bin at frame " + fastFrame);
                Assert.False(done["slow.bin"].Item1);
                // The timed-out download has to be reported in a log line containing "= timeout".
                Assert.Contains(EngineHost.Logs, l => l.Contains("= timeout"));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DownloadOnlyEndsWithIsLoadingFalse()
        {
            EngineHost.Reset();
            using var server = new TestHttpServer((req, _) => new byte[] { 1, 2 });
            Managers();
            xFileCacheManager.I.ClearAllFiles();
            // The second loader finds the URL in the memory cache.
            foreach (var name in new[] { "First", "Second" })
            {
                // AutoLoad is off so that only the Download coroutine started below loads, after
                // one Step has run the loader's startup.
                var loader = Spawn<xAssetLoader>(name, l => { l.AutoLoad = false; l.UseExternal = true; l.URL = server.Url + "data.bin"; });
                EngineHost.Step();
                xAssetManager.I.StartCoroutine(loader.Download());
                Assert.True(EngineHost.RunUntil(() => !loader.IsLoading), name + " still loading");
            }
            Assert.True(File.Exists(xFileCacheManager.I.GetCacheName(server.Url + "data.bin")));
            // Both loaders together made one request, and the file cache holds the result.
            Assert.Equal(1, server.Count("/data.bin"));
        }
    }
}
