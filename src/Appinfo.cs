/*
 * Holds the application's base directory with any trailing slash or backslash removed.
 */
using System;

namespace ClassLibrary
{
    public class _Appinfo
    {
        /// <summary>
        /// 程序启动目录,末尾不带分隔符
        /// </summary>
        public static string StartupPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
    }
}
