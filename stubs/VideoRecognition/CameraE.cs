// 替身（stand-in）：E系列识别相机SDK（RV140E），只记录日志，不连接真实设备
namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// E系列相机（替身）
    /// </summary>
    public class CameraE : AbstractCamera
    {
        /// <summary>
        /// 相机品牌名称
        /// </summary>
        protected override string BrandName { get { return "E系列"; } }
    }
}
