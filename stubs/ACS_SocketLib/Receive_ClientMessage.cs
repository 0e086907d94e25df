// 替身（stand-in）：客户端（数据库版）直接发给支付平台的消息，只记录发送内容
using ACS_Parking.Commons.CommonData;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 客户端消息（替身）
    /// </summary>
    public static class Receive_ClientMessage
    {
        /// <summary>
        /// 发送无感支付请求（支付结果由平台另行通知）
        /// </summary>
        /// <param name="nonSecretPay">无感支付请求</param>
        public static void SendNonSecretPay(NonSecretPay nonSecretPay)
        {
            // Only logs the request as JSON; sends nothing.
            LogFile.WriteLogMessage("【支付平台】发送无感支付请求：" + JSONConvert.GetJson(nonSecretPay));
        }
    }
}
