using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 通道管制信息
    /// </summary>
    [Serializable]
    public class tc_channelcontrol
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 允许通行的收费规则
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 管制开始时间（HH:mm:ss）
        /// </summary>
        public string BeginTime { get; set; }

        /// <summary>
        /// 管制结束时间（HH:mm:ss）
        /// </summary>
        public string EndTime { get; set; }
    }
}
