/*
 * Sends log text to per-platform delegates chosen by Application.platform, can append it to a
 * file, and builds caller descriptions from System.Diagnostics stack frames. Log filters by
 * LogLevel and LogLimit adds a per-key count kept in sLImit, while LogWarning and LogError skip
 * the level check. Every path formats through LogToString and, when IsDump is set, writes through
 * Dump. Shared state is guarded by the one sLock object, and because a C# lock can be re-entered
 * by the thread that owns it, the nested locks taken by Log, LogToString and Dump do not block
 * each other. StartDepth arguments count the stack frames to skip before reaching the caller.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// 디버그 관련 유틸 클래스
    /// </summary>
    public class xDebug
    {
        /// <summary>
        /// Log Level enum
        /// </summary>
        public enum eLogLevel
        {
            /// <summary>
            /// Levels compare numerically: a message is emitted when LogLevel is at most its level,
            /// so with the default DebugNormal (2), DebugLow (1) is dropped while DebugHigh (3),
            /// Test (5) and Release (9) pass.
            /// </summary>
            DebugLow = 1,
            DebugNormal,
            DebugHigh,
            Test = 5,
            Release = 9,
        }
        /// <summary>
        /// Delegate Log 함수에 대한 형식 정의
        /// </summary>
        /// <param name="Message"></param>
        public delegate void PlatformLog(object Message);
        /// <summary>
        /// Default Log 함수
        /// </summary>
        public static PlatformLog DefaultLog = new PlatformLog(Debug.Log);
        /// <summary>
        /// The warning and error delegates are reached by LogWarning and LogError, which skip the
        /// LogLevel check.
        /// </summary>
        public static PlatformLog DefaultLogWarning = new PlatformLog(Debug.LogWarning);
        public static PlatformLog DefaultLogError = new PlatformLog(Debug.LogError);
        /// <summary>
        /// iOS Log 함수
        /// </summary>
        public static PlatformLog iOSLog = new PlatformLog(Debug.Log);
        /// <summary>
        /// The iOS delegates start as the same Unity Debug functions as the defaults; assigning new
        /// ones changes output on iPhone players only.
        /// </summary>
        public static PlatformLog iOSLogWarning = new PlatformLog(Debug.LogWarning);
        public static PlatformLog iOSLogError = new PlatformLog(Debug.LogError);
        /// <summary>
        /// Android Log 함수
        /// </summary>
        public static PlatformLog AndroidLog = new PlatformLog(Debug.Log);
        /// <summary>
        /// Likewise, the Android delegates take effect only when Application.platform is Android.
        /// </summary>
        public static PlatformLog AndroidLogWarning = new PlatformLog(Debug.LogWarning);
        public static PlatformLog AndroidLogError = new PlatformLog(Debug.LogError);
       
        /// <summary>
        /// 콘솔 로그 출력 여부 정의 
        /// </summary>
        public static bool IsOutLog = true;
        /// <summary>
        /// LogLevel
        /// </summary>
        public static eLogLevel LogLevel = eLogLevel.DebugNormal;
        /// <summary>
        /// 파일 로그 활성화 여부
        /// </summary>
        public static bool IsDump = false;
        /// <summary>
        /// 로그 헤더
        /// </summary>
        public static string Header = "Velvero";
        /// <summary>
        /// 콘솔 로그 깊이
        /// </summary>
        public static int sDepth = 2;
        /// <summary>
        /// 로그 스레드간 동기화 객체 잠금 오브젝트
        /// <see cref="http://msdn.microsoft.com/ko-kr/library/aa445937.aspx#attributes_topic4"> </see>
        /// </summary>
        public static System.Object sLock = new System.Object();
        /// <summary>
        /// X 번 이상 로깅된 데이터 기능을 위해
        /// </summary>
        private static Dictionary<string, int> sLImit = new Dictionary<string, int>();

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="Values"></param>
        public static void Log(params object[] Values)
        {
            // StartDepth 3 skips frame 0 (LogToString), frame 1 (the three-argument Log) and frame
            // 2 (this overload), so the first frame described is the code that called Log.
            Log(eLogLevel.DebugNormal, 3, Values);
        }

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="Level"> 최하위 로그 레벨 지정 </param>
        /// <param name="Values"></param>
        public static void Log(eLogLevel Level, params object[] Values)
        {
            // The depth is also 3 here, because this call path puts the same three Velvero frames
            // above the caller.
            Log(Level, 3, Values);
        }

        /// <summary>
        /// 로그 출력
        /// </summary>
        /// <param name="Level"></param>
        /// <param name="StartDepth"></param>
        /// <param name="Values"></param>
        public static void Log(eLogLevel Level, int StartDepth, params object[] Values)
        {
            // The lock serializes formatting, delegate calls and file appends across threads;
            // LogToString and Dump lock sLock again on the same thread, which Monitor allows.
            lock (sLock)
            {
                try
                {
                    // 로그가 출력되어야 할 경우에만
                    if ((int)LogLevel <= (int)Level)
                    {
                        string Message = LogToString(StartDepth, Values);
                        // Only iPhone and Android players get their own delegates. Every other
                        // platform, the editor included, falls to default even though default is
                        // listed first.
                        switch (Application.platform)
                        {
                            default:
                                DefaultLog(Message);
                                break;
                            case RuntimePlatform.IPhonePlayer:
                                iOSLog(Message);
                                break;
                            case RuntimePlatform.Android:
                                AndroidLog(Message);
                                break;            
                        }
                        // 덤프가 활성화 되어야 할 경우
                        if (IsDump)
                            Dump(Message);
                    }
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// 워닝 로그 출력
        /// </summary>
        /// <param name="Values"></param>
        public static void LogWarning(params object[] Values)
        {
            // Depth 3 skips LogToString, the two-argument LogWarning and this overload, landing on
            // the caller.
            LogWarning(3, Values);
        }
        /// <summary>
        /// 워닝 로그 출력
        /// </summary>
        /// <param name="Values"></param>
        /// <param name="StartDepth"></param>
        public static void LogWarning(int StartDepth, params object[] Values)
        {
            lock (sLock)
            {
                try
                {
                    // There is no LogLevel test here, so warnings are emitted whatever LogLevel is
                    // set to.
                    string Message = LogToString(StartDepth, Values);
                    switch (Application.platform)
                    {
                        default:
                            DefaultLogWarning(Message);
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            iOSLogWarning(Message);
                            break;
                        case RuntimePlatform.Android:
                            AndroidLogWarning(Message);
                            break;
                    }

                    // 덤프가 활성화 되어야 할 경우
                    if (IsDump)
                        Dump(Message);
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// 에러 로그 출력
        /// </summary>
        /// <param name="Values"></param>
        public static void LogError(params object[] Values)
        {
            // Depth 3 follows the same frame count as LogWarning, pointing at the caller of
            // LogError.
            LogError(3, Values);
        }
        /// <summary>
        /// 에러 로그 출력
        /// </summary>
        /// <param name="Values"></param>
        /// <param name="StartDepth"></param>
        public static void LogError(int StartDepth, params object[] Values)
        {
            lock (sLock)
            {
                try
                {
                    // As with warnings, errors bypass LogLevel and always reach a delegate and, if
                    // IsDump is set, the dump file.
                    string Message = LogToString(StartDepth, Values);
                    switch (Application.platform)
                    {
                        default:
                            DefaultLogError(Message);
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            iOSLogError(Message);
                            break;
                        case RuntimePlatform.Android:
                            AndroidLogError(Message);
                            break;
                    }

                    // 덤프가 활성화 되어야 할 경우
                    if (IsDump)
                        Dump(Message);
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// X 번 이상 출력하지 않는 로그
        /// </summary>
        /// <param name="Key"> 출력 횟수를 체크하기 위하여 로그당 고유 키 지정</param>
        /// <param name="Values"></param>
        /// <param name="Limit"></param>
        public static void LogLimit(string Key, object Values, int Limit = 1)
        {
            // Depth 4 covers one more frame than Log because two LogLimit overloads sit between
            // the caller and Log. The Release level passes every LogLevel value defined here.
            LogLimit(eLogLevel.Release, 4, Key, Values, Limit);
        }
        /// <summary>
        /// X 번 이상 출력하지 않는 로그
        /// </summary>
        /// <param name="Level"> 최하위 로그 레벨 지정 </param>
        /// <param name="Key"> 출력 횟수를 체크하기 위하여 로그당 고유 키 지정</param>
        /// <param name="Values"></param>
        /// <param name="Limit"></param>
        public static void LogLimit(eLogLevel Level, string Key, object Values, int Limit = 1)
        {
            // Also depth 4: LogToString, Log, the five-argument LogLimit and this overload are
            // skipped.
            LogLimit(Level, 4, Key, Values, Limit);
        }
        /// <summary>
        /// X 번 이상 출력하지 않는 로그
        /// </summary>
        /// <param name="Level"> 최하위 로그 레벨 지정 </param>
        /// <param name="StartDepth"></param>
        /// <param name="Key"> 출력 횟수를 체크하기 위하여 로그당 고유 키 지정</param>
        /// <param name="Values"></param>
        /// <param name="Limit"></param>
        public static void LogLimit(eLogLevel Level, int StartDepth, string Key, object Values, int Limit = 1)
        {
            lock (sLock)
            {
                try
                {
                    // 로그가 출력되어야 할 경우에만
                    if ((int)LogLevel <= (int)Level)
                    {
                        // Calls filtered out by LogLevel never reach this point, so they do not
                        // use up a key's quota.
                        bool IsLog = false;
                        // Trace with Limit 1: the first call finds no key, logs and stores 1; the
                        // second finds 1, which is not below 1, so it stays silent and stores 2.
                        // The count keeps rising on suppressed calls, and a key seen for the first
                        // time is logged even when Limit is 0 or negative.
                        int Count = 0;

                        // 출력횟수 체크해서 로그 출력할지 선택한다.
                        if (sLImit.TryGetValue(Key, out Count))
                        {
                            // Limit 횟수 보다 적게 출력되었다면
                            if (Count < Limit)
                                IsLog = true;
                        }
                        else
                            IsLog = true;

                        // 출력횟수 갱신
                        sLImit[Key] = ++Count;

                        // 출력
                        if (IsLog)
                            Log(Level, StartDepth, Values);
                    }
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// StackTrace 로그로 변환
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string LogToString(int startDepth, params object[] values)
        {
            lock (sLock)
            {
                try
                {
                    // 스택 트레이싱
                    System.Diagnostics.StackFrame[] Frames = new System.Diagnostics.StackTrace(true).GetFrames();

                    StringBuilder LogMessage = new StringBuilder();
                    // The first line reads "[time] [Header] values", with the time text from
                    // xTime.NowToStringM and the values text from xString.ToString.
                    LogMessage.AppendFormat("[{0}] [{1}] {2}", xTime.NowToStringM(), Header, xString.ToString(values));

                    // 스택 프레임 생성수 범위체크
                    int Depth = Frames.Length;
                    // Output is limited to sDepth frames from startDepth. With startDepth 3,
                    // sDepth 2 and 10 frames, Depth becomes 5 and frames 3 and 4 are described;
                    // with only 4 frames, just frame 3 is described. If startDepth is past the
                    // end, only the header line is returned.
                    if (startDepth + sDepth < Depth)
                        Depth = startDepth + sDepth;

                    for (int i = startDepth; i < Depth; ++i)
                    {
                        System.Diagnostics.StackFrame Frame = Frames[i];
                        StringBuilder MethodParamNames = new StringBuilder();
                        System.Reflection.MethodBase MethodBase = Frame.GetMethod();
                        // Frames without a method add no line, so fewer than sDepth lines can
                        // appear.
                        if (MethodBase != null)
                        {
                            System.Reflection.ParameterInfo[] MethodParams = MethodBase.GetParameters();
                            if (MethodParams.Length > 0)
                            {
                                // The first parameter is written without a leading comma and the
                                // rest with one, giving for example "Int32 id,String name".
                                var MethodParam = MethodParams[0];
                                if (MethodParam == null)
                                    MethodParamNames.Append("[null]");
                                else
                                {
                                    MethodParamNames.Append(MethodParam.ParameterType.Name);
                                    MethodParamNames.Append(' ');
                                    MethodParamNames.Append(MethodParam.Name);
                                }

                                for (int j = 1; j < MethodParams.Length; ++j)
                                {
                                    MethodParamNames.Append(',');
                                    MethodParam = MethodParams[j];
                                    if (MethodParam == null)
                                        MethodParamNames.Append("[null]");
                                    else
                                    {
                                        MethodParamNames.Append(MethodParam.ParameterType.Name);
                                        MethodParamNames.Append(' ');
                                        MethodParamNames.Append(MethodParam.Name);
                                    }
                                }
                            }
                            // Each described frame adds a new line with class, method, parameter
                            // list, file and line number; without debug symbols the file part is
                            // empty and the line number is 0.
                            LogMessage.AppendFormat("\n ⇒ {0}.{1}( {2} ) ▶ {3}:{4}", 
                                                    MethodBase.ReflectedType.Name,
                                                    MethodBase.Name,
                                                    MethodParamNames,
                                                    Frame.GetFileName(),
                                                    Frame.GetFileLineNumber());
                        }
                    }
                    return LogMessage.ToString();
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// 스택트레이스 찍기
        /// </summary>
        /// <returns></returns>
        public static string StackTrace()
        {
            lock (sLock)
            {
                try
                {
                    // 스택 Frame
                    System.Diagnostics.StackFrame[] Frames = new System.Diagnostics.StackTrace(true).GetFrames();
                    StringBuilder Builder = new StringBuilder();
                    // Unlike LogToString, this skips no frames, so the first line names StackTrace
                    // itself and the list runs to the outermost frame.
                    foreach (var Frame in Frames)
                    {
                        System.Reflection.MethodBase MethodBase = Frame.GetMethod();
                        if (MethodBase != null)
                        {
                            // Each entry reads "Class.Method(file:line)" followed by CRLF.
                            Builder.AppendFormat("{0}.{1}({2}:{3})\r\n",
                                                    MethodBase.ReflectedType.Name,
                                                    MethodBase.Name,
                                                    Frame.GetFileName(),
                                                    Frame.GetFileLineNumber());
                        }
                    }
                    return Builder.ToString();
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// 현재 메서드 정보 확인
        /// </summary>
        /// <param name="Depth">메서드 스택 깊이</param>
        /// <returns></returns>
        public static string ThisMethodInfo(int Depth = 1)
        {
            StringBuilder MethodInfo = new StringBuilder();
            // Frame 0 is ThisMethodInfo itself, so the default Depth 1 describes its caller;
            // GetFrame returns null past the end of the stack, which yields an empty string.
            System.Diagnostics.StackFrame Frame = (new System.Diagnostics.StackTrace(false)).GetFrame(Depth);
            if (Frame != null)
            {
                System.Reflection.MethodBase MethodBase = Frame.GetMethod();
                if (MethodBase != null)
                {
                    MethodInfo.Append(MethodBase.Name);
                    MethodInfo.Append("( ");

                    System.Reflection.ParameterInfo[] MethodParams = MethodBase.GetParameters();
                    foreach (System.Reflection.ParameterInfo MethodParam in MethodParams)
                    {
                        // Parameters use full type names such as System.Int32, unlike the short
                        // names in LogToString.
                        MethodInfo.Append(MethodParam.ParameterType.FullName);
                        MethodInfo.Append(" ");
                        MethodInfo.Append(MethodParam.Name);
                    }

                    MethodInfo.Append(" )");
                }
            }
            return MethodInfo.ToString();
        }
        /// <summary>
        /// 클래스 이름 확인
        /// </summary>
        /// <param name="Depth"> 메서드 스택 깊이</param>
        /// <returns></returns>
        public static string ThisClassName(int Depth = 1)
        {
            // Depth counts this method as frame 0, so 1 names the caller's reflected class; a
            // missing frame or method gives an empty string.
            System.Diagnostics.StackFrame Frame = (new System.Diagnostics.StackTrace(false)).GetFrame(Depth);
            if (Frame != null)
            {
                System.Reflection.MethodBase MethodBase = Frame.GetMethod();
                if (MethodBase != null)
                    return MethodBase.ReflectedType.Name;
            }
            return string.Empty;
        }
        /// <summary>
        /// 메서드 이름 확인
        /// </summary>
        /// <param name="Depth">메서드 스택 깊이</param>
        /// <returns></returns>
        public static string ThisMethodName(int Depth = 1)
        {
            // This uses the same frame numbering as ThisClassName but returns only the method
            // name.
            System.Diagnostics.StackFrame Frame = (new System.Diagnostics.StackTrace(false)).GetFrame(Depth);
            if (Frame != null)
            {
                System.Reflection.MethodBase MethodBase = Frame.GetMethod();
                if (MethodBase != null)
                    return MethodBase.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// 현재 메서드 매개변수 명 확인
        /// </summary>
        /// <param name="index">매개 변수 인덱스</param>
        /// <param name="Depth">메서드 스택 깊이</param>
        /// <returns></returns>
        public static string ThisMethodParamName(int index, int Depth = 1)
        {
            // Frame 0 here is ThisMethodParamName, so Depth 1 inspects the caller's own
            // parameters.
            System.Diagnostics.StackFrame Frame = (new System.Diagnostics.StackTrace(false)).GetFrame(Depth);
            if (Frame != null)
            {
                System.Reflection.MethodBase MethodBase = Frame.GetMethod();
                if (MethodBase != null)
                    return GetMethodParamName(MethodBase, index);
            }
            return string.Empty;
        }
        /// <summary>
        /// 메서드 매개변수 명 확인
        /// </summary>
        /// <param name="method">메서드</param>
        /// <param name="index">매개 변수 인덱스</param>
        /// <returns></returns>
        public static string GetMethodParamName(System.Reflection.MethodBase method, int index)
        {
            string MethodParamName = string.Empty;
            if (method != null)
            {
                System.Reflection.ParameterInfo[] MethodParams = method.GetParameters();
                // 파라미터 확인
                if (MethodParams.Length > index)
                {
                    // A negative index passes the length test and then throws
                    // IndexOutOfRangeException; an index at or beyond the parameter count returns
                    // an empty string.
                    System.Reflection.ParameterInfo MethodParam = MethodParams[index];
                    if (MethodParam != null)
                    {
                        MethodParamName = MethodParam.Name;
                    }
                }
            }
            return MethodParamName;
        }

        /// <summary>
        /// 호출한 함수 위치 반환
        /// </summary>
        /// <param name="StartDepth"></param>
        /// <param name="AfterDepth"></param>
        /// <returns></returns>
        public static string CallFunctionPos(int StartDepth, bool AfterDepth = false)
        {
            // Frame 0 is CallFunctionPos itself, so StartDepth 2, as xException passes it, names
            // the method that created the exception, one frame above its constructor.
            try
            {
                lock (sLock)
                {
                    // 스택 트레이싱
                    System.Diagnostics.StackFrame[] Frames = new System.Diagnostics.StackTrace(true).GetFrames();

                    StringBuilder Pos = new StringBuilder();

                    // With AfterDepth, the chain from StartDepth outward is joined with " <= ",
                    // for example "Shop.Buy.42 <= Menu.Click.17". The walk stops at the first
                    // frame lacking a file name, and since that test starts at frame 0, frames
                    // without file names give an empty string.
                    if (AfterDepth)
                    {
                        int Depth = 0;
                        foreach (System.Diagnostics.StackFrame Frame in Frames)
                        {
                            if (null == Frame.GetFileName())
                                break;

                            if (Depth >= StartDepth)
                            {
                                // The separator goes before every entry after the first one
                                // written.
                                if (Depth > StartDepth)
                                    Pos.Append(" <= ");
                                Pos.Append(Frame.GetMethod().ReflectedType.Name);
                                Pos.Append('.');
                                Pos.Append(Frame.GetMethod().Name);
                                Pos.Append('.');
                                Pos.Append(Frame.GetFileLineNumber());
                            }
                            ++Depth;
                        }
                    }
                    else
                    {
                        // 스택 트레이스에서 파일 위치, 함수 이름 반환
                        System.Diagnostics.StackFrame Frame = Frames[StartDepth];
                        // A StartDepth outside the stack throws here, and the catch below returns
                        // that exception's text in place of a position.
                        Pos.Append(Frame.GetMethod().ReflectedType.Name);
                        Pos.Append('.');
                        Pos.Append(Frame.GetMethod().Name);
                        Pos.Append('.');
                        Pos.Append(Frame.GetFileLineNumber());
                    }
                    return Pos.ToString();
                }
            }
            catch (System.Threading.ThreadAbortException e1)
            {
                // Thread aborts are passed on rather than turned into a position string.
                throw e1;
            }
            catch (Exception e2)
            {
                // Any other failure is returned as text, so a bad depth gives the caller a string
                // instead of an exception.
                return e2.ToString();
            }
        }
        /// <summary>
        /// 로그 파일로 덤프
        /// </summary>
        /// <param name="FileName"> 로그 파일 명 지정</param>
        /// <param name="Message"> 기록할 문자열 지정</param>
        public static void Dump(string Message, string FileName = null)
        {
            // With no FileName, the file is named "{Header}-{date}.log", where the date text comes
            // from xTime.DateToString(DateTime.Now), so a new file starts whenever that text
            // changes.
            try
            {
                lock (sLock)
                {
                    // 파일 명이 없다면
                    if (FileName == null)
                        FileName = string.Format("{0}-{1}.log", Header, xTime.DateToString(DateTime.Now));

                    // FileMode.Append creates the file under Application.persistentDataPath when
                    // it is missing and writes at its end.
                    using (FileStream Stream = new FileStream(Application.persistentDataPath + "/" + FileName, FileMode.Append))
                    {
                        // Text is written as UTF-8, one message per line.
                        using (StreamWriter Writer = new StreamWriter(Stream, Encoding.UTF8))
                        {
                            Writer.WriteLine(Message);
                            Writer.Flush();
                            Writer.Close();
                        }
                        Stream.Close();
                    }
                }
            }
            catch (System.Threading.ThreadAbortException e1)
            {
                // Aborts propagate, while every other I/O error is swallowed by the empty catch
                // below, so a failed dump raises nothing to the logging call.
                throw e1;
            }
            catch
            {
            }
        }
    }
}
