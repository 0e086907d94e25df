// 替身（stand-in）：新识别相机SDK（RV140B），只记录日志，不连接真实设备
using Util;

namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// 新识别相机（替身）
    /// </summary>
    public class NewIdentify_Camera : AbstractCamera
    {
        /// <summary>
        /// 相机品牌名称
        /// </summary>
        protected override string BrandName { get { return "新识别"; } }

        /// <summary>
        /// SDK软触发识别
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <returns>命令是否已发送</returns>
        public bool NoIdentifyCameraSDKTrigger(string cameraID)
        {
            LogFile.WriteLogMessage("【新识别相机】" + CameraName(cameraID) + " 软触发识别");
            return true;
        }
    }
}
