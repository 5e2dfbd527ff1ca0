/*
 * Static wrapper over GUIUtility.systemCopyBuffer that logs each read and write through xDebug.
 */
using System;
using UnityEngine;

namespace Velvero
{
    [Serializable]
    public class xUnityClipboard
    {
        public static string Get()
        {
            xDebug.Log("Clipboard.Get=" + GUIUtility.systemCopyBuffer);
            return GUIUtility.systemCopyBuffer;
        }

        public static void Set(string value)
        {
            GUIUtility.systemCopyBuffer = value;
            // Logs the buffer as read back after the write, not the argument.
            xDebug.Log("Clipboard.Set=" + GUIUtility.systemCopyBuffer);
        }
    }
}
