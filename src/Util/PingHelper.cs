/*
 * Checks whether a device answers one ICMP ping within 500 ms; null, blank or failing input counts
 * as unreachable, and an exception is logged rather than thrown.
 */
using System;
using System.Net.NetworkInformation;

namespace Util
{
    /// <summary>
    /// 网络连通检测
    /// </summary>
    public static class PingHelper
    {
        /// <summary>
        /// Ping超时时间（毫秒）
        /// </summary>
        private const int PingTimeOut = 500;

        /// <summary>
        /// 测试设备网络是否连通（Ping一次，超时500毫秒）
        /// </summary>
        /// <param name="ip">设备IP</param>
        /// <returns>true：连通；false：不通或IP为空</returns>
        public static bool TestNetConnectity(string ip)
        {
            if (string.IsNullOrWhiteSpace(ip))
                return false;
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(ip.Trim(), PingTimeOut);
                    // Any status other than Success, such as TimedOut, counts as not connected.
                    return reply != null && reply.Status == IPStatus.Success;
                }
            }
            catch (Exception ex)
            {
                // Exceptions such as an unresolvable host name end up here and are logged with the
                // untrimmed input.
                LogFile.WriteErrorLogMessage("Ping设备" + ip + "异常：" + ex.Message);
                return false;
            }
        }
    }
}
