using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 出场异常记录（出口未放行车辆，收费确认后删除）
    /// </summary>
    [Serializable]
    public class tc_usercrdtm_out
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int RecordID { get; set; }

        /// <summary>
        /// 出场通道
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 出场图片
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime OutTime { get; set; }

        /// <summary>
        /// 应缴金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperatorID { get; set; }
    }
}
