// 替身（stand-in）：上传进出场记录到手机平台（单机版直连），只记录上传内容
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 上传进出场记录到手机平台（替身）
    /// </summary>
    public static class UpLoadInOutInfoToMobileService
    {
        /// <summary>
        /// 上传进出场记录
        /// </summary>
        /// <param name="key">0 进场，1 出场</param>
        /// <param name="recordId">记录编号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="time">进出场时间</param>
        /// <param name="imagePath">图片路径</param>
        /// <returns>true：已上传</returns>
        public static bool UpLoadInOutRecords(string key, int recordId, string carCode, string time, string imagePath)
        {
            LogFile.WriteLogMessage("【手机平台】上传" + (key == "1" ? "出场" : "进场") + "记录，记录编号：" + recordId + "，车牌：" + carCode + "，时间：" + time + "，图片：" + imagePath);
            return true;
        }
    }
}
