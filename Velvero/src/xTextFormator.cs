/*
 * Rewrites a file's line endings to Unix or Windows form and returns whether the file changed.
 */
using UnityEngine;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Velvero
{
    public class xTextFormator
    {
        /// <summary>
        /// Matches a newline with no carriage return before it, so existing CRLF pairs are not
        /// doubled when converting to Windows form.
        /// </summary>
        private static Regex LineEndRegex = new Regex(@"(?<!\r)\n");

        public class LINE_END
        {
            public const string WINDOWS  = "\r\n";
            public const string UNIX     = "\n";
        }

        public static bool ConvertLineEnding(bool IsUnixFormat, string FileName)
        {
            string FileBuffer = File.ReadAllText(FileName);
            // Unix conversion only turns CRLF pairs into LF; a lone carriage return stays as it
            // is.
            string Buffer = IsUnixFormat
                ? FileBuffer.Replace("\r\n", "\n")
                : LineEndRegex.Replace(FileBuffer, "\r\n");

            // The file is written only when the text changed, and Encoding.UTF8 makes WriteAllText
            // emit a byte order mark.
            if (!string.Equals(FileBuffer, Buffer,StringComparison.Ordinal))
            {
                File.WriteAllText(FileName, Buffer, Encoding.UTF8);
                return true;
            }

            return false;
        }
    }
}
