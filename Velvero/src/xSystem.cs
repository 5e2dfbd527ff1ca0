using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Velvero
{
    /// <summary>
    /// 시스템 유틸클래스
    /// </summary>
    public class xSystem
    {
        /// <summary>
        /// 디렉토리 Spliter
        /// </summary>
        public static string DirSpliter
        {
            get
            {
                // 플랫폼 별 디렉토리 구분문자 설정
                if (sDirSpliter == null)
                {
                    // The separator is chosen lazily on first access, and the regex is swapped at
                    // the same time to match the opposite separator.
                    if (Environment.OSVersion.Platform == PlatformID.Unix ||
                        Environment.OSVersion.Platform == PlatformID.MacOSX)
                    {
                        sDirSpliter = "/";
                        sDirSpliterRegex = new Regex(@"\\");
                    }
                    else
                    {
                        sDirSpliter = "\\";
                        sDirSpliterRegex = new Regex(@"/");
                    }
                }
                return sDirSpliter;
            }
        }

        /// <summary>
        /// OS에 맞는 경로명으로 반환
        /// </summary>
        /// <param name="PathName"></param>
        /// <returns></returns>
        public static string GetPathName(string PathName)
        {
            // Until DirSpliter has been read once, the regex matches both separators; the argument
            // DirSpliter is evaluated before Replace runs, so it is always set in time.
            return sDirSpliterRegex.Replace(PathName, DirSpliter);
        }
        /// <summary>
        /// OS에 맞는 경로
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDirectory()
        {
            return sDirSpliterRegex.Replace(Directory.GetCurrentDirectory(), DirSpliter);
        }
        /// <summary>
        /// OS에 맞는 풀경로
        /// </summary>
        /// <returns></returns>
        public static string GetFullPath(string PathName)
        {
            return sDirSpliterRegex.Replace(Path.GetFullPath(PathName), DirSpliter);
        }
        /// <summary>
        /// OS에 맞는 패스명
        /// </summary>
        /// <returns></returns>
        public static string GetDirectoryName(string PathName)
        {
            // Path.GetDirectoryName returns null for a root, which is returned as is.
            string DirectoryName = Path.GetDirectoryName(PathName);
            return DirectoryName == null ? null : sDirSpliterRegex.Replace(DirectoryName, DirSpliter);
        }

        /// <summary>
        /// 바이트 배열 비교
        /// </summary>
        /// <param name="Byte1"></param>
        /// <param name="Byte2"></param>
        /// <returns></returns>
        public static unsafe bool CompareBytes(byte[] Byte1, byte[] Byte2)
        {
            if (Byte1 == Byte2) return true;
            if (Byte1 == null || Byte2 == null) return false;
            if (Byte1.Length != Byte2.Length) return false;

            int count = Byte1.Length;
            // Arrays are pinned and compared 8 bytes, then 4, then 1 at a time, e.g. 13 bytes make
            // one long, one int and one byte compare.
            fixed (byte* p1 = Byte1, p2 = Byte2)
            {
                long* sp1 = (long*)p1;
                long* sp2 = (long*)p2;
                for (; count >= 8; count -= 8)
                {
                    if (*sp1 != *sp2)
                        return false;
                    ++sp1;
                    ++sp2;
                }

                int* ip1 = (int*)sp1;
                int* ip2 = (int*)sp2;
                for (; count >= 4; count -= 4)
                {
                    if (*ip1 != *ip2)
                        return false;
                    ++ip1;
                    ++ip2;
                }

                byte* cp1 = (byte*)ip1;
                byte* cp2 = (byte*)ip2;
                for (; count > 0; --count)
                {
                    if (*cp1 != *cp2)
                        return false;
                    ++cp1;
                    ++cp2;
                }
            }
            return true;
        }

        #region << 변수 선언 >>
        /// <summary>
        /// 플랫폼별 디렉토리 Spliter
        /// </summary>
        private static string sDirSpliter = null;
        /// <summary>
        /// 다른 플랫폼의 디렉토리 스플리터 Regex
        /// </summary>
        private static Regex sDirSpliterRegex = new Regex(@"/|\\");
        #endregion
    }
}
