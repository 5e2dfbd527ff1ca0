/*
 * Exceptions whose message starts with the creating code's Class.Method.line from
 * xDebug.CallFunctionPos(2), followed by '|' and any given message.
 */
using System;
namespace Velvero
{
    /// <summary>
    /// 예외 String 출력
    /// </summary>
    public class xException : Exception
    {
        public xException()
            : base(xDebug.CallFunctionPos(2))
        {
        }
        public xException(string Message)
            : base(xDebug.CallFunctionPos(2) + '|' + Message)
        {
        }
        public xException(string Message, System.Exception InnerException)
            : base(xDebug.CallFunctionPos(2) + '|' + Message, InnerException)
        {
        }
    }
}
