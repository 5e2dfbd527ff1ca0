/*
 * Loads embedded manifest resources as streams and turns image bytes into Unity textures.
 * LoadStream finds the stream. A LoadTexture overload then reads it fully through ReadToEnd and
 * decodes it with Texture2D.LoadImage. None of these methods closes the stream, so the caller owns
 * it.
 */
using System.IO;
using System;
using UnityEngine;

namespace Velvero {

    /// <summary>
    /// 리소스(이미지, 텍스트 등) 관련 클래스
    /// </summary>
    public class xResource {

        /// <summary>
        /// load to stream from Assembly
        /// </summary>
        public static Stream LoadStream(string name, Type type = null) {
            var assembly = type == null ? System.Reflection.Assembly.GetExecutingAssembly() : System.Reflection.Assembly.GetAssembly(type);
            if (assembly == null) return null;
            var stream = assembly.GetManifestResourceStream(name);
            // When the exact name is missing, the first resource name that ends with name,
            // ignoring case, is used, so "logo.png" matches "App.Images.logo.png". Among several
            // matches, GetManifestResourceNames order decides which one wins, and no match gives
            // null.
            if (stream == null) {
                foreach (var resourceName in assembly.GetManifestResourceNames()) {
                    if (resourceName.EndsWith(name, StringComparison.OrdinalIgnoreCase))
                        return assembly.GetManifestResourceStream(resourceName);
                }
            }
            return stream;
        }

        /// <summary>
        /// load to texture2D from Stream
        /// </summary>
        public static Texture2D LoadTexture(Stream stream, int width, int height, TextureFormat format) {
            if (stream == null) return null;
            var imageBytes = ReadToEnd(stream);
            // LoadImage resizes the texture to the decoded image, so width and height only seed
            // it; false means no mipmap chain. A failed decode is logged and gives null.
            Texture2D texture2d = new Texture2D(width, height, format, false);
            if(!texture2d.LoadImage(imageBytes)) {
                xDebug.Log(xDebug.eLogLevel.Release, "LoadTexture");
                return null;
            }
            return texture2d;
        }

        public static Texture2D LoadTexture(Stream stream, int width, int height, bool useAlphaChannel) {
            if (stream == null) return null;
            var imageBytes = ReadToEnd(stream);
            Texture2D texture2d = new Texture2D(width, height, xTexture2D.GetPlatformTextureFormat(width, height, useAlphaChannel), false);
            if(!texture2d.LoadImage(imageBytes)) {
                xDebug.Log(xDebug.eLogLevel.Release, "LoadTexture");
                return null;
            }
            return texture2d;
        }

        /// <summary>
        /// read bytes from stream
        /// </summary>
        static byte[] ReadToEnd(Stream stream) {
            // The buffer is sized from stream.Length, so the stream must support Length.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }
    }
}
