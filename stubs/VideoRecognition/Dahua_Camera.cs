// 替身（stand-in）：大华识别相机SDK（RV140），只记录日志，不连接真实设备
using Util;

namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// 大华相机（替身）
    /// </summary>
    public class Dahua_Camera : AbstractCamera
    {
        /// <summary>
        /// 相机品牌名称
        /// </summary>
        protected override string BrandName { get { return "大华"; } }

        /// <summary>
        /// 手动抓拍
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <param name="isTrigger">是否触发识别</param>
        /// <returns>命令是否已发送</returns>
        public bool SnapShot(string cameraID, bool isTrigger)
        {
            LogFile.WriteLogMessage("【大华相机】" + CameraName(cameraID) + " 手动抓拍，触发识别：" + isTrigger);
            return true;
        }

        /// <summary>
        /// 查询IO输出（道闸紧急）状态，下标1为道闸紧急状态
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <returns>IO状态数组</returns>
        public ALARM_CONTROL[] QueryIOControlState(string cameraID)
        {
            int doValue = 1;
            bool isUrgent = CheckGateStateIsUrgent(cameraID, OpenGateType.Remote, ref doValue);
            ALARM_CONTROL[] states = new ALARM_CONTROL[2];
            states[1].state = isUrgent ? 1 : 0;
            return states;
        }
    }
}
