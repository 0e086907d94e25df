using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 黑名单车辆拦截记录
    /// </summary>
    [Serializable]
    public class tc_usercarcodeblackrecords
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int RecordID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 识别时间
        /// </summary>
        public DateTime EventTime { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 记录时间
        /// </summary>
        public DateTime RecordTime { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperatorID { get; set; }
    }
}
