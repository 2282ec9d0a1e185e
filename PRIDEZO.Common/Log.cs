/*
 * Appends timestamped lines to Log.txt in the config directory, locking so that concurrent callers
 * in this process do not interleave writes; the exception overload appends the exception's text
 * after the message.
 */
using System;
using System.IO;

namespace PRIDEZO.Common
{
    /// <summary>
    /// 日志：在配置文件目录下的Log.txt中追加一行带时间的记录
    /// </summary>
    public class Log
    {
        private static readonly object locker = new object();

        public static void WriteLog(string message)
        {
            lock (locker)
            {
                File.AppendAllText(Config.GetConfigDirectoryPath() + "Log.txt",
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }

        public static void WriteLog(Exception ex, string message)
        {
            WriteLog(message + " " + ex);
        }
    }
}
