/*
 * In Awake, copies the inspector log settings into xDebug's static LogLevel, sDepth and Header,
 * using LogLevelEditor in the editor and LogLevel in builds. It logs the inspector values before
 * the change and the xDebug values after it.
 */
using UnityEngine;

namespace Velvero
{
    public class xUnityProjectManager : xMonoBehaviour
    {
        public string ClientVersion = "0.1.0.0";
        public xDebug.eLogLevel LogLevelEditor = xDebug.eLogLevel.DebugNormal;
        public xDebug.eLogLevel LogLevel = xDebug.eLogLevel.Release;
        [xIndexEnum("Depth0", "Depth1", "Depth2", "Depth3", "Depth4", "Depth5")] public int LogDepth = 0;
        public string LogHeader = "Velvero";

        protected override void Awake()
        {
            base.Awake();
            xDebug.Log(xDebug.eLogLevel.Release, new { isEditor = Application.isEditor, LogLevelEditor, LogLevel, LogDepth, LogHeader });

            // 로그레벨
            if (Application.isEditor)
                xDebug.LogLevel = LogLevelEditor;
            else
                xDebug.LogLevel = LogLevel;

            // 로그뎁스
            xDebug.sDepth = LogDepth;
            xDebug.Header = LogHeader; 
            xDebug.Log(xDebug.eLogLevel.Release, new { xDebug.LogLevel, xDebug.sDepth, xDebug.Header });
        }
    }
}
