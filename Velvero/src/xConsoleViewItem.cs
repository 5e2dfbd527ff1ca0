/*
 * Serializable data for one console entry; type starts as LogType.Log unless set.
 */
using System;
using UnityEngine;

namespace Velvero
{
    [Serializable]
    public class xConsoleViewItem
    {
        public Sprite icon;
        public string message;
        public string stackTrace;
        public LogType type = LogType.Log;
    }
}
