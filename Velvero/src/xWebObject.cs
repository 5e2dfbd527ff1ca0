/*
 * Collects text output in a StringBuilder and reports the time since creation via xTime.Now. Echo
 * appends the value and a newline, while EchoFormat appends the formatted text without one.
 */
using System.Text;

namespace Velvero
{
    public class xWebObject
    {
        public StringBuilder OutStream = new StringBuilder();

        private double CreateTime = xTime.Now();

        public double GetProcessingTime()
        {
            return xTime.Now() - CreateTime;
        }

        public void Echo(object Value)
        {
            OutStream.Append(Value);
            OutStream.Append('\n');
        }

        public void EchoFormat(string Format, params object [] Value)
        {
            OutStream.AppendFormat(Format, Value);
        }
    }
}
