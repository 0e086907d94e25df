using ACS_Parking.Commons.VideoRecognition;

namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 操作员手动开关闸数据
    /// </summary>
    public class OperateGateData
    {
        /// <summary>
        /// 通道编号
        /// </summary>
        public int channelID { get; set; }

        /// <summary>
        /// 开闸方式
        /// </summary>
        public OpenGateType openType { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int operatorID { get; set; }

        /// <summary>
        /// 开闸原因
        /// </summary>
        public string reason { get; set; }

        /// <summary>
        /// 处理结果：错误信息
        /// </summary>
        public string error_message { get; set; }
    }
}
