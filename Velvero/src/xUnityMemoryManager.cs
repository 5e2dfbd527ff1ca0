/*
 * Forces a garbage collection and unloads unused Unity assets on frames whose count is a multiple
 * of the matching setting. Any pass that took at least its warning time in seconds is logged in
 * yellow.
 */
using System;
using UnityEngine;

namespace Velvero
{
    public class xUnityMemoryManager : xMonoBehaviour
    {
        [Tooltip("가비지 콜랙션 실행 주기(frame)")]
        public int GCFrameCount = 30;

        [Tooltip("리소스 콜랙션 실행 주기(frame)")]
        public int RCFrameCount = 30;

        [Tooltip("가비지 콜랙션 경고 출력 속도(sec)")]
        public double GCWarningSpeed = 0.1f;

        [Tooltip("리소스 콜랙션 경고 출력 속도(sec)")]
        public double RCWarningSpeed = 0.1f;

        private void FixedUpdate()
        {
            // With 30, this runs when frameCount is 30, 60, 90 and so on. FixedUpdate can run zero
            // or several times in one frame, so a matching frame may run it more than once or not
            // at all. A setting of 0 throws DivideByZeroException.
            if (Time.frameCount % GCFrameCount == 0)
            {
                double beg = xTime.Now();
                System.GC.Collect();
                double gap = xTime.Now()-beg;
                if (gap >= GCWarningSpeed)
                    Log(xUnityTag.FontColor(string.Format("GCSpeed={0}sec", gap), xHTMLColor.Yellow));
            }

            if (Time.frameCount % RCFrameCount == 0)
            {
                double beg = xTime.Now();
                // UnloadUnusedAssets runs asynchronously, so gap measures only the call itself,
                // not the whole unload.
                Resources.UnloadUnusedAssets();
                double gap = xTime.Now()-beg;
                if (gap >= RCWarningSpeed)
                    Log(xUnityTag.FontColor(string.Format("RCSpeed={0}sec", gap), xHTMLColor.Yellow));
            }
        }

    }
}
