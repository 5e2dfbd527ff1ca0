/*
 * Times code spans and keeps running statistics (last, minimum, peak and average) in a Data
 * record. A watch built with the default key gets its own Data. Any other key shares one Data
 * through a static registry, so every watch with that key adds to the same figures, and the
 * settings of the first one stick. With useAuto, the constructor calls Start and Dispose calls
 * Check, so a using block around code measures one span. Otherwise, callers call Start and then
 * End or Check themselves; all times are in xTime.Now units.
 */
namespace Velvero {
    using System;
    using System.Text;
    using System.Collections.Generic;

    public class xStopWatch : IDisposable {

        public Data data;

        /// <summary>
        /// Keeps Data for non-default keys for the life of the process; nothing in this class
        /// removes entries.
        /// </summary>
        static Dictionary<string, Data> watches = new Dictionary<string, Data>();

        public xStopWatch ( double UpdateFreq, string key = "StopWatch", bool useAuto = false, bool useLog = false ) {

            bool registry = false;
            Data data = null;

            // The default key is never registered, so two default watches never share figures.
            if(key != "StopWatch") {
                registry = true;
                watches.TryGetValue( key, out data );
            }

            // When the key is already registered, the stored Data is reused unchanged, so the
            // UpdateFreq, useAuto and useLog passed now are not applied to it.
            if(data == null) {

                data = new Data();
                data.key = key;
                data.UpdateFreq = UpdateFreq;
                data.useAuto = useAuto;
                data.useLog = useLog;
                data.ElapsedTime = 0;
                data.Last = 0;
                data.Peak = 0;
                // Min starts at Double.MaxValue so the first sample replaces it; until then,
                // ToString prints that value.
                data.Min = Double.MaxValue;
                data.Avg = 0;
                data.StartTime = data.EndTime = data.SectionTime = data.LastUpdateTime = xTime.Now();
                this.data = data;

                if(registry)
                    watches[ key ] = data;

            } else {
                this.data = data;
            }

            // Start follows the useAuto argument, whereas Dispose follows the stored flag; for a
            // reused key these two can differ.
            if(useAuto)
                data.Start();
        }

        /// <summary>
        /// Clears data after use, so a second Dispose does nothing; registered Data stays in the
        /// registry with its figures.
        /// </summary>
        public void Dispose () {

            if(this.data != null) {
                if(this.data.useAuto)
                    this.data.Check( xTime.Now() );
                this.data = null;
            }
        }

        public class Data {
            public double LastUpdateTime;
            public double ElapsedTime;
            public string key;
            public int CheckCount;
            public double UpdateFreq;
            public double StartTime;
            public double EndTime;
            public double SectionTime;
            public double Last;
            public double Peak;
            public double Min;
            public double Avg;
            public bool useAuto;
            public bool useLog;

            public void Start () {
                this.StartTime = xTime.Now();
            }

            public void Start ( double StartTime ) {
                this.StartTime = StartTime;
            }

            /// <summary>
            /// Records one span measured from the last Start. Once UpdateFreq has passed since the
            /// last update, Avg becomes the mean of the spans in that window, the window's totals
            /// reset, and the method returns true. Example: with UpdateFreq 1 and LastUpdateTime
            /// 10, a span of 0.2 ends at 10.4 and a span of 0.3 ends at 11.1. At 11.1 the gap is
            /// 1.1, so Avg = 0.5 / 2 = 0.25.
            /// </summary>
            public bool End ( double EndTime ) {
                this.Last = EndTime - this.StartTime;
                this.ElapsedTime += this.Last;
                this.CheckCount++;

                if(this.Last > this.Peak)
                    this.Peak = this.Last;
                if(this.Last < this.Min)
                    this.Min = this.Last;


                if(EndTime - this.LastUpdateTime >= this.UpdateFreq) {
                    this.Avg = this.ElapsedTime / this.CheckCount;
                    this.LastUpdateTime = EndTime;
                    this.ElapsedTime = 0;
                    this.CheckCount = 0;

                    if(this.useLog)
                        xDebug.Log( this.ToString() );

                    return true;
                }
                return false;
            }

            /// <summary>
            /// Works like End, but ElapsedTime and CheckCount are never reset, so Avg is the mean
            /// of every span since the Data was made. StartTime is not moved either, so each span
            /// is measured from the most recent Start.
            /// </summary>
            public bool Check ( double CheckTime ) {
                this.Last = CheckTime - this.StartTime;
                this.ElapsedTime += this.Last;
                this.CheckCount++;
                if(this.Last > this.Peak)
                    this.Peak = this.Last;
                if(this.Last < this.Min)
                    this.Min = this.Last;

                if(CheckTime - this.LastUpdateTime >= this.UpdateFreq) {
                    this.Avg = this.ElapsedTime / this.CheckCount;
                    this.LastUpdateTime = CheckTime;

                    if(this.useLog)
                        xDebug.Log( this.ToString() );

                    return true;
                }
                return false;
            }

            /// <summary>
            /// A lap timer independent of Start, End and Check: it reports the time since the
            /// previous section call or since creation, then moves SectionTime to now.
            /// </summary>
            public string GetSectionString ( string Title ) {

                double Now = xTime.Now();
                double Elapsed = Now - SectionTime;
                SectionTime = Now;

                return string.Format( "{0} : {1} = {2:f5}sec", this.key, Title, Elapsed );
            }

            public StringBuilder GetSectionStringBuilder ( StringBuilder sb, string Title ) {

                double Now = xTime.Now();
                double Elapsed = Now - SectionTime;
                SectionTime = Now;

                return sb.AppendFormat( "{0} : {1} = {2:f5}sec", this.key, Title, Elapsed );
            }

            public override string ToString () {
                return string.Format( "{0} : Count={1}, Last={2:f5}, Min={3:f5}, Peak={4:f5}, Avg={5:f5}",
                    key, CheckCount, Last, Min, Peak, Avg );
            }

            public StringBuilder ToStringBuilder ( StringBuilder Builder ) {
                return Builder.AppendFormat( "{0} : Count={1}, Last={2:f5}, Min={3:f5}, Peak={4:f5}, Avg={5:f5}",
                    key, CheckCount, Last, Min, Peak, Avg );
            }
        }
    }
}
