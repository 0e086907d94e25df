// 替身（stand-in）：手机平台（移动支付服务器）消息，只记录发送内容
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 手机平台消息（替身）
    /// </summary>
    public static class Send_MobileServerMessage
    {
        /// <summary>
        /// 发送车场余位到手机平台
        /// </summary>
        /// <param name="parkingNumber">余位信息</param>
        /// <returns>true：已发送</returns>
        public static bool SetParkingNumber(ParkingNumberInfo parkingNumber)
        {
            LogFile.WriteLogMessage("【手机平台】发送余位：" + parkingNumber.emptyNum);
            // Fixed true; the count is only logged, never sent.
            return true;
        }
    }
}
