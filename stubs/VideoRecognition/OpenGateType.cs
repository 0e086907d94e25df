// 替身（stand-in）：相机SDK的道闸操作类型
namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// 道闸操作类型
    /// </summary>
    public enum OpenGateType
    {
        /// <summary>
        /// 识别自动开闸
        /// </summary>
        Auto_Open = 0,

        /// <summary>
        /// 遥控（软件远程）开闸
        /// </summary>
        Remote = 1,

        /// <summary>
        /// 手控盒开闸
        /// </summary>
        HandControl = 2,

        /// <summary>
        /// 关闸
        /// </summary>
        Close = 3
    }
}
