// 替身（stand-in）：大华相机SDK的报警输出（IO）状态结构
namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// 报警输出（IO）状态
    /// </summary>
    public struct ALARM_CONTROL
    {
        /// <summary>
        /// 状态：1 输出（紧急），0 正常
        /// </summary>
        public int state;
    }
}
