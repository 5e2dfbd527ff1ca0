/*
 * Times a block for logging: the constructor records xTime.Now, and Dispose logs the tag with the
 * elapsed seconds to four decimals, which suits a using block.
 */
using System;

namespace Velvero
{
    using UnityEngine;

    public class xSpeedMeter : IDisposable
    {
        private double StartTime;
        private string Tag      = "";

        public xSpeedMeter(string Tag = "SpeedCheck")
        {
            this.Tag = Tag;
            StartTime = xTime.Now();
        }

        public void Dispose()
        {
            xDebug.Log(string.Format("{0} : {1:f4}sec", Tag, xTime.Now() - StartTime));
        }
    }
}
