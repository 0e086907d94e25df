using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 系统日志
    /// </summary>
    public static class LogFileCode
    {
        /// <summary>
        /// 写系统错误日志
        /// </summary>
        /// <param name="message">错误信息</param>
        /// <param name="logType">日志类型（0：系统）</param>
        public static void Write_SystemErrorLogs(string message, int logType)
        {
            LogFile.WriteErrorLogMessage("【系统错误日志】类型" + logType + "：" + message);
        }
    }
}
