// 替身（stand-in）：优财平台上传服务（服务器版），只记录上传内容
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 优财平台上传服务（替身）
    /// </summary>
    public static class YouCaiService
    {
        /// <summary>
        /// 上传停车数据到优财平台（线程方法）
        /// </summary>
        /// <param name="data">SendDataToYouCai 数据</param>
        public static void SendParkingMessage(object data)
        {
            LogFile.WriteLogMessage("【优财平台】上传停车数据：" + JSONConvert.GetJson(data));
        }
    }
}
