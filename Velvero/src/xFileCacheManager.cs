/*
 * Maps URLs to file paths under persistentDataPath/CacheDir and writes bytes there. GetCacheName
 * strips the scheme and keeps the rest of the URL as a relative path; IsExist checks such a path
 * and SaveCacheFile writes to it. On Awake the component becomes the static I. It then either
 * deletes the whole cache directory or removes files not accessed within LifeTime seconds.
 */
using System;
using System.IO;
using UnityEngine;

#region Velvero
namespace Velvero {
    public class xFileCacheManager : xMonoBehaviour {
        
        //#fieds
        public static xFileCacheManager I;
        
        public String CacheDir = "Caches";
        /// <summary>
        /// Measured in seconds; 2592000 seconds is 30 days.
        /// </summary>
        public int LifeTime = 2592000;
        public String Repository = "http://www.sample.com";
        public xUnityTestBoolean StartClear = new xUnityTestBoolean(false, false);
        
        //#monobehaviour methods
        //==================================================
        protected override void Awake() {
            base.Awake();
            I = this;
            // If StartClear converts to true, the whole cache is wiped; otherwise only expired
            // files are removed.
            if ((bool)StartClear)
                ClearAllFiles();
            else
                ClearOldAccessFiles();
        }

        //==================================================
        public string GetCacheName(string URL) {
            var url = "";
            if (URL.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                url = URL.Substring("http://".Length);
            else if (URL.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                url = URL.Substring("https://".Length);
            else if (URL.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
                url = URL.Substring("ftp://".Length);
            else if (URL.StartsWith("ftps://", StringComparison.OrdinalIgnoreCase))
                url = URL.Substring("ftps://".Length);
            else if (URL.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                url = URL.Substring("file://".Length);

            return String.Format("{0}/{1}/{2}", Application.persistentDataPath, CacheDir, url);
        }

        //==================================================
        public bool IsExist(string CacheName) {
            return File.Exists(CacheName);
        }

        //==================================================
        public void SaveCacheFile(string URL, byte[] bytes) {
            // A null or empty URL, or null or empty bytes, writes nothing.
            if (String.IsNullOrEmpty(URL))
                return;
            if (bytes == null || bytes.Length == 0)
                return;

            var filePath = GetCacheName(URL);
            // The URL's path segments become nested folders. DirectoryInfo.Create builds every
            // missing parent directory.
            var dirInfo = new DirectoryInfo(Path.GetDirectoryName(filePath));
            if (!dirInfo.Exists)
                dirInfo.Create();

            // An existing file at the same path is overwritten.
            File.WriteAllBytes(filePath, bytes);
        }

        //==================================================
        private void ClearOldAccessFiles() {
            try {
                var dir = Application.persistentDataPath + "/" + CacheDir;
                var dirInfo = new DirectoryInfo(dir);
                if (dirInfo.Exists)
                {
                    var fileInfos = dirInfo.GetFiles("*.*", SearchOption.AllDirectories);
                    // The search is recursive. Age is now minus LastAccessTime, in seconds.
                    // Example: a file last accessed 31 days ago has age 2678400, which exceeds
                    // 2592000, so it is deleted.
                    foreach (var fileInfo in fileInfos)
                        if (xTime.DateTimeToSeconds(System.DateTime.Now) -
                            xTime.DateTimeToSeconds(fileInfo.LastAccessTime) > LifeTime)
                            File.Delete(fileInfo.FullName);
                }
            } catch (Exception e)
            {
                // The first IO error ends the sweep; files not yet visited are kept, and the error
                // is logged.
                Error(e);
            }
        }

        //==================================================
        public void ClearAllFiles() {
            try {
                var dir = Application.persistentDataPath + "/" + CacheDir;
                var dirInfo = new DirectoryInfo(dir);
                if (dirInfo.Exists) {
                    // Deletes the directory and everything under it. Any exception is swallowed
                    // without logging.
                    Directory.Delete(dir, true);
                }

            } catch {
            }
        }
    }

}
#endregion
