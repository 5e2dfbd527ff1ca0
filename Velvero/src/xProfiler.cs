namespace Velvero
{
    /// <summary>
    /// 코드 프로파일링 클래스
    /// </summary>
    public class xProfiler
    {
        /// <summary>
        /// Both fields are static, so all users of the profiler share one name and one start time.
        /// </summary>
        protected static string s_name;		// 프로파일러 이름
        protected static double s_start_time;	// 프로파일 시작 시간
    }
}
