/*
 * Appends timestamped lines to a file named after the current day in a Log folder under the
 * working directory; the two public methods differ only in the prefix they hand to the shared
 * writer, and any error while writing is swallowed.
 */
using System;
using System.IO;

namespace Util
{
    /// <summary>
    /// 日志文件：按天写入工作目录下的 Log 文件夹
    /// </summary>
    public static class LogFile
    {
        private static readonly object lockObj = new object();

        /// <summary>
        /// 写运行日志
        /// </summary>
        public static void WriteLogMessage(string message)
        {
            Write("", message);
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        public static void WriteErrorLogMessage(string message)
        {
            Write("【错误】", message);
        }

        private static void Write(string type, string message)
        {
            try
            {
                // Held across folder creation and the append, so writers in this process take
                // turns on the file.
                lock (lockObj)
                {
                    string dir = Path.Combine(Environment.CurrentDirectory, "Log");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + type + message + Environment.NewLine);
                }
            }
            catch { }
        }
    }
}
