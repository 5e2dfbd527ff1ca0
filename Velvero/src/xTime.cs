/*
 * Converts between DateTime, TimeSpan, strings, and counts of seconds or milliseconds since
 * 1970-01-01 00:00. UnixMinTime is built with Unspecified kind on each access. Every conversion
 * adds or subtracts it directly without zone handling, so a local time gives local-clock seconds
 * and a UTC time gives UTC seconds. Formatting and parsing share the fixed yyyy-MM-dd HH:mm:ss
 * layout, with an optional three-digit millisecond part. xEventTime builds on these helpers and
 * the period constants.
 */
namespace Velvero
{
    using System;
    using System.Linq;
    using System.Text;
    
    /// <summary>
    /// 시간 유틸리티
    /// </summary>
    public class xTime
    {
        public const long MSecondsOfSecond = 1000L;           // 1.0 sec = 1000 milliseconds
        public const long SecondsOfMinute  = 60L;             // 1 min = 60 sec
        public const long MinutesOfHour    = 60L;             // 1 hour = 60 min
        public const long HoursOfDay       = 24L;             // 1 day = 24 hours
        public const long DaysOfWeek       = 7L;              // 1 week = 7 day
        /// <summary>
        /// Fixed at 365 with no leap day, and SecondsOfYear is 365 times SecondsOfDay.
        /// </summary>
        public const long DaysOfYear       = 365L;            // 1 year = 365 day
        public const long SecondsOfHour    = 3600L;           // 1 hour = 3600 sec
        public const long SecondsOfDay     = 86400L;          // 1 day = 86400 sec
        public const long SecondsOfWeek    = 604800L;         // 1 week = 604800 sec
        public const long SecondsOfYear    = 31536000L;       // 1 year = 31536000 sec
        

        /// <summary>
        /// Seconds since 1970 on the local wall clock, not UTC, so this differs from GmtNow by the
        /// local offset; xSpeedMeter uses it for elapsed time.
        /// </summary>
        public static double Now()
        {
            return (DateTime.Now - UnixMinTime).TotalSeconds;
        }

        public static double GmtNow()
        {
            return (DateTime.UtcNow - UnixMinTime).TotalSeconds;
        }

        public static string NowToString()
        {
            return TimeToString(DateTime.Now);
        }

        public static string NowToStringM()
        {
            return TimeToStringM(System.DateTime.Now);
        }

        public static string GmtNowToString()
        {
            return TimeToString(DateTime.UtcNow);
        }
        public static string MGmtNowToString()
        {
            return TimeToStringM(System.DateTime.UtcNow);
        }

        public static string DateToString(DateTime Time)
        {
            return string.Format("{0:d4}-{1:d2}-{2:d2}", Time.Year, Time.Month, Time.Day);
        }

        public static string TimeToString(DateTime Time)
        {
            return string.Format("{0:d4}-{1:d2}-{2:d2} {3:d2}:{4:d2}:{5:d2}", Time.Year, Time.Month, Time.Day, Time.Hour, Time.Minute, Time.Second);
        }

        public static string TimeToStringM(DateTime Time)
        {
            return string.Format("{0:d4}-{1:d2}-{2:d2} {3:d2}:{4:d2}:{5:d2}.{6:d3}", Time.Year, Time.Month, Time.Day, Time.Hour, Time.Minute, Time.Second, Time.Millisecond);
        }

        /// <summary>
        /// Returns DateTime.MinValue unless the text matches the format exactly. The null provider
        /// means the current culture's formatting rules apply.
        /// </summary>
        public static DateTime StringToTime(string StrTime)
        {
            DateTime dtTime = DateTime.MinValue;
            DateTime.TryParseExact(StrTime, "yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out dtTime);
            return dtTime;
        }

        public static DateTime StringToTimeM(string str_time)
        {
            // new DateTime() equals DateTime.MinValue, so a failed parse gives the same result as
            // StringToTime.
            DateTime time = new DateTime();
            DateTime.TryParseExact(str_time, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out time);
            return time;
        }

        public static string TimeToStringEng(TimeSpan TimeSpan)
        {
            return TimeToString(TimeSpan, ":", "Days", "h", "m", "s");
        }

        public static string TimeToStringKor(TimeSpan TimeSpan)
        {
            return TimeToString(TimeSpan, ":", "일", "시", "분", "초");
        }

        /// <summary>
        /// Zero components are left out, and a zero span returns an empty string. Days join hours
        /// with a space and the rest use Spliter. Example: 1 day 2 h 0 m 5 s gives "1Days 02h:05s".
        /// </summary>
        public static string TimeToString(TimeSpan TimeSpan, string Spliter = ":", string Days = "Days", string Hours = "h", string Minutes = "m", string Seconds = "s")
        {
            StringBuilder StringBuilder = new StringBuilder();
            if (TimeSpan.Days != 0)
            {
                StringBuilder.Append(TimeSpan.Days);
                StringBuilder.Append(Days);
            }
            if (TimeSpan.Hours != 0)
            {
                if (StringBuilder.Length > 0)
                    StringBuilder.Append(' ');
                StringBuilder.AppendFormat("{0:d2}{1}", TimeSpan.Hours, Hours);
            }
            if (TimeSpan.Minutes != 0)
            {
                if (StringBuilder.Length > 0)
                    StringBuilder.Append(Spliter);
                StringBuilder.AppendFormat("{0:d2}{1}", TimeSpan.Minutes, Minutes);
            }
            if (TimeSpan.Seconds != 0)
            {
                if (StringBuilder.Length > 0)
                    StringBuilder.Append(Spliter);
                StringBuilder.AppendFormat("{0:d2}{1}", TimeSpan.Seconds, Seconds);
            }
            return StringBuilder.ToString();
        }

        public static TimeSpan SecondsToTimeSpan(long Seconds)
        {
            // Splits the total by division and remainder. Example: 90061 gives 1 day, 1 h, 1 min
            // and 1 s.
            int Day  = (int)(Seconds / SecondsOfDay);
            int Hour = (int)((Seconds / SecondsOfHour) % HoursOfDay);
            int Min  = (int)((Seconds / SecondsOfMinute) % MinutesOfHour);
            int Sec  = (int)(Seconds % SecondsOfMinute);

            return new TimeSpan(Day, Hour, Min, Sec);
        }

        public static TimeSpan MSecondsToTimeSpan(long MSeconds)
        {
            // Same split at millisecond scale. Example: 3723004 gives 0 days, 1 h, 2 min, 3 s and
            // 4 ms.
            int Day   = (int)(MSeconds / (MSecondsOfSecond * SecondsOfDay));
            int Hour  = (int)((MSeconds / (MSecondsOfSecond * SecondsOfHour)) % HoursOfDay);
            int Min   = (int)((MSeconds / MSecondsOfSecond / SecondsOfMinute) % MinutesOfHour);
            int Sec   = (int)((MSeconds / MSecondsOfSecond) % SecondsOfMinute);
            int MSec  = (int)(MSeconds % MSecondsOfSecond);

            return new TimeSpan(Day, Hour, Min, Sec, MSec);
        }

        public static DateTime SecondsToDateTime(long Seconds)
        {
            return UnixMinTime.AddSeconds(Seconds);
        }

        public static DateTime MSecondsToDateTime(long MilliSeconds)
        {
            return UnixMinTime.AddMilliseconds(MilliSeconds);
        }

        public static long DateTimeToSeconds(DateTime Time)
        {
            // The long cast truncates toward zero and drops fractional seconds.
            return (long)DateTimeToTimeSpan(Time).TotalSeconds;
        }

        public static long DateTimeToMSeconds(DateTime Time)
        {
            return (long)DateTimeToTimeSpan(Time).TotalMilliseconds;
        }

        public static TimeSpan DateTimeToTimeSpan(DateTime Time)
        {
            return Time - UnixMinTime;
        }

        public static DateTime TimeSpanToDateTime(TimeSpan Span)
        {
            return UnixMinTime + Span;
        }

        public static long UnixNow()
        {
            // UTC seconds since 1970 as a whole number, unlike GmtNow, which keeps the fraction.
            return (long)(DateTimeToTimeSpan(DateTime.UtcNow).TotalSeconds);
        }

        public static DateTime UnixMinTime
        {
            get { return new DateTime(1970, 1, 1, 0, 0, 0); }
        }
    }
}
