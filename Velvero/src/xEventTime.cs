/*
 * Computes the start and end of the occurrence of a repeating event that is current or next
 * relative to CheckTime. For DAY, WEEK, MONTH and YEAR, StartValue and EndValue are positions
 * within the period: an hour, a 1-based weekday, a day of month, or a day offset from January 1.
 * The method anchors at the start of CheckTime's period and moves a window that wraps backward by
 * one period. It moves a window that has already ended forward by one period. End times fall one
 * second before the exclusive boundary; any exception is logged and both outputs become
 * DateTime.MinValue.
 */
namespace Velvero
{
    using System;

    public class xEventTime : xTime
    {
        public enum REPEAT_TYPE
        {
            ONCE,
            DAY,
            WEEK,
            MONTH,
            YEAR,
        }

        public static void GetRecentEventTime(DateTime CheckTime, REPEAT_TYPE RepeatType, long StartValue, long EndValue, out DateTime StartTime, out DateTime EndTime)
        {
            try
            {
                switch (RepeatType)
                {
                    case REPEAT_TYPE.ONCE:
                        // UnixMinTime has Unspecified kind, so ToLocalTime treats the result as
                        // UTC and converts it; no other case does a zone conversion.
                        StartTime   = MSecondsToDateTime(StartValue).ToLocalTime();
                        EndTime     = MSecondsToDateTime(EndValue).ToLocalTime();
                        return;

                    case REPEAT_TYPE.DAY:
                        { 
                            // Seconds minus TOTAL is midnight of CheckTime's day, and values are
                            // hours counted from that midnight.
                            long Seconds    = DateTimeToSeconds(CheckTime);
                            TimeSpan Span   = CheckTime.TimeOfDay;
                            long Hours      = Span.Hours;
                            long TOTAL      = (long)Span.TotalSeconds;
                            // Both zero means the whole day: hours 0 to 24 give 00:00:00 to
                            // 23:59:59.
                            if (StartValue == 0 && EndValue == 0)
                            {
                                EndValue   += HoursOfDay;
                            }
                            else
                            {
                                // An end hour below the start hour marks a window that crosses
                                // midnight, so the start moves to the previous day. Example: 22 to
                                // 2 at 01:30 gives start -2 and end 3, so the window runs from
                                // yesterday 22:00 to today 02:59:59.
                                if (EndValue < StartValue)
                                    StartValue  -= HoursOfDay;
                                // The end hour is inclusive, so it becomes an exclusive boundary
                                // here, and EndTime later subtracts one second.
                                EndValue++;
        
                                // A window that already ended today moves to tomorrow. Example: 9
                                // to 9 at 10:00 gives end 10, which is not above hour 10, so the
                                // result is tomorrow 09:00:00 to 09:59:59.
                                if (EndValue <= Hours)
                                {
                                    StartValue  += HoursOfDay;
                                    EndValue    += HoursOfDay;
                                }
                            }

                            StartTime       = SecondsToDateTime(Seconds - TOTAL + StartValue    * SecondsOfHour);
                            EndTime         = SecondsToDateTime(Seconds - TOTAL + EndValue      * SecondsOfHour - 1);
                        }
                        return;

                    case REPEAT_TYPE.WEEK:
                        { 
                            long Seconds    = DateTimeToSeconds(CheckTime);
                            TimeSpan Span   = CheckTime.TimeOfDay;
                            // DayOfWeek counts Sunday as 0, so Seconds minus TOTAL is Sunday 00:00
                            // of the current week.
                            long Week       = (int)CheckTime.DayOfWeek;
                            long TOTAL      = (Week * SecondsOfDay) + (long)Span.TotalSeconds;
                            if (StartValue == 0 && EndValue == 0)
                            {
                                // Both zero covers Sunday 00:00:00 to Saturday 23:59:59.
                                EndValue   += DaysOfWeek;
                            }
                            else
                            {
                                // Values are 1-based weekdays with 1 meaning Sunday, and
                                // decrementing makes them day offsets from Sunday.
                                StartValue--;
                                EndValue--;
                                if (EndValue < StartValue)
                                    StartValue  -= DaysOfWeek;
                                EndValue++;
        
                                // Example: 2 to 2 (Monday) becomes 1 to 2. On a Tuesday, Week is
                                // 2, so the window moves to next Monday.
                                if (EndValue <= Week)
                                {
                                    StartValue  += DaysOfWeek;
                                    EndValue    += DaysOfWeek;
                                }
                            }

                            StartTime       = SecondsToDateTime(Seconds - TOTAL + StartValue    * SecondsOfDay);
                            EndTime         = SecondsToDateTime(Seconds - TOTAL + EndValue      * SecondsOfDay - 1);
                        }
                        return;

                    case REPEAT_TYPE.MONTH:
                        { 
                            long Seconds    = DateTimeToSeconds(CheckTime);
                            TimeSpan Span   = CheckTime.TimeOfDay;
                            long Day        = CheckTime.Day;
                            // TOTAL spans Day whole days, so Seconds minus TOTAL is midnight of
                            // the day before the 1st, and a value N lands on day N at 00:00.
                            long TOTAL      = Day * SecondsOfDay + (long)Span.TotalSeconds;
                            long DayMax     = DateTime.DaysInMonth(CheckTime.Year, CheckTime.Month);
                            long StartMax   = DayMax;
                            if (StartValue == 0 && EndValue == 0)
                            {
                                // Both zero becomes 1 to DayMax+1, which covers the 1st at
                                // 00:00:00 to the last day at 23:59:59.
                                StartValue++;
                                EndValue++;
                                EndValue   += DayMax;
                            }
                            else
                            {
                                // A wrap starts in the previous month, so the start moves by that
                                // month's length; the end by the length of CheckTime's month.
                                if (EndValue < StartValue)
                                    StartValue  -= StartMax = DateTime.DaysInMonth(CheckTime.AddMonths(-1).Year, CheckTime.AddMonths(-1).Month);
                                EndValue++;
        
                                // A finished window moves forward: the start by StartMax and the
                                // end by this month's length. Example: 10 to 12 on day 20 of a
                                // 30-day month gives end 13, then 40 and 43, which is the next
                                // month's 10th 00:00:00 to 12th 23:59:59.
                                if (EndValue <= Day)
                                {
                                    StartValue  += StartMax;
                                    EndValue    += DayMax;
                                }
                            }

                            StartTime       = SecondsToDateTime(Seconds - TOTAL + StartValue    * SecondsOfDay);
                            EndTime         = SecondsToDateTime(Seconds - TOTAL + EndValue      * SecondsOfDay - 1);
                        }
                        return;

                    // Seconds - TOTAL is January 1 00:00, so a value N is N days after January 1.
                    // Both 0 gives January 1 00:00:00 to December 31 23:59:59.
                    case REPEAT_TYPE.YEAR:
                        { 
                            long Seconds    = DateTimeToSeconds(CheckTime);
                            TimeSpan Span   = CheckTime.TimeOfDay;
                            long DayOfYear  = CheckTime.DayOfYear;
                            // The YEAR anchor subtracts DayOfYear-1 days, so it lands on January 1
                            // itself, whereas the MONTH anchor is one day before the 1st.
                            long TOTAL      = ((DayOfYear - 1) * SecondsOfDay) + (long)Span.TotalSeconds;
                            if (StartValue == 0 && EndValue == 0)
                            {
                                EndValue   += DaysOfYear;
                                if (DateTime.IsLeapYear(CheckTime.Year)) EndValue++;
                            }
                            else
                            {
                                if (EndValue < StartValue)
                                    StartValue  -= DaysOfYear;
                                EndValue++;
        
                                // Value N is day of year N+1, so an exclusive end E has passed
                                // once DayOfYear exceeds E. Example: 9 to 9 (January 10) gets end
                                // 10 and moves to next year from January 11, when DayOfYear is 11.
                                if (EndValue < DayOfYear)
                                {
                                    StartValue  += DaysOfYear;
                                    EndValue    += DaysOfYear;
                                }
                            }

                            StartTime       = SecondsToDateTime(Seconds - TOTAL + StartValue    * SecondsOfDay);
                            EndTime         = SecondsToDateTime(Seconds - TOTAL + EndValue      * SecondsOfDay - 1);
                        }
                        return;
                     
                    default:
                        // An undefined REPEAT_TYPE value yields MinValue for both outputs without
                        // logging.
                        StartTime = DateTime.MinValue;
                        EndTime = DateTime.MinValue;
                        return;
                }
            }
            catch
            {
                // Catches any exception, such as an out-of-range DateTime from the additions, and
                // logs every input before clearing the outputs.
                xDebug.LogError(xDebug.ThisMethodName(1) + " : CheckTime=" + CheckTime + ",RepeatType=" + RepeatType + ",StartValue=" + StartValue + ",EndValue=" + EndValue);
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MinValue;
                return;
            }
        }
    }
}
