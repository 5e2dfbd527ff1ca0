using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// Texture2D 관련 함수
    /// </summary>
    public static class xTexture2D
    {
        /// <summary>
        /// LoadImage replaces the format with the image's own, so this is only a starting value.
        /// </summary>
        public static TextureFormat GetPlatformTextureFormat(int Width, int Height, bool Alpha)
        {
            return Alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
        }
    }
}
