// 替身（stand-in）：计费服务（由服务发送计费屏显示），只记录发给服务的车辆与通道
using Rennemex.Parking.Process_Trigger;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 计费服务（替身）
    /// </summary>
    public static class BillingService
    {
        /// <summary>
        /// 交计费服务发送计费屏信息（线程方法）
        /// </summary>
        /// <param name="device">设备数据（AbstractDevice）</param>
        public static void SendLedMessageByService(object device)
        {
            AbstractDevice data = device as AbstractDevice;
            if (data == null)
            {
                LogFile.WriteLogMessage("【计费服务】发送计费屏信息：" + device);
                return;
            }
            // Only logs the plate, channel and message; no display text is sent.
            LogFile.WriteLogMessage("【计费服务】发送计费屏信息，车牌：" + data.NewCarCode + "，通道：" + data.ChannelID + "，提示：" + data.ledMsg);
        }
    }
}
