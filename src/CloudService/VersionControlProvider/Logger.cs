/*
 * Writes an error through Trace.TraceError as category, message, a newline and the exception text.
 * Output goes to whatever trace listeners are configured, and a null exception prints as empty.
 */
using System;
using System.Diagnostics;

namespace Kingdee.BOS.Log
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// 写一条错误日志
        /// </summary>
        public static void Error(string category, string message, Exception ex)
        {
            Trace.TraceError("{0}: {1}{2}{3}", category, message, Environment.NewLine, ex);
        }
    }
}
