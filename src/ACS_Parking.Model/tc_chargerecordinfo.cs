using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 收费记录
    /// </summary>
    [Serializable]
    public class tc_chargerecordinfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int RecordID { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string NewCarCode { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 收费时间
        /// </summary>
        public DateTime ChargeDate { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 收费通道
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 金额类型
        /// </summary>
        public int AmountType { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal ReductionAmount { get; set; }

        /// <summary>
        /// 减免名称
        /// </summary>
        public string ReductionName { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperatorID { get; set; }

        /// <summary>
        /// 收费方式
        /// </summary>
        public int ChargeType { get; set; }

        /// <summary>
        /// 收费来源
        /// </summary>
        public string ChargeSource { get; set; }

        /// <summary>
        /// 停车时长
        /// </summary>
        public string StopTime { get; set; }

        /// <summary>
        /// 未找零是否已结清
        /// </summary>
        public bool IsCharge { get; set; }

        /// <summary>
        /// 未找零金额
        /// </summary>
        public decimal NotChargeAmount { get; set; }

        /// <summary>
        /// 收费终端编号
        /// </summary>
        public int DeviceId { get; set; }

        /// <summary>
        /// 发票状态
        /// </summary>
        public int InvoiceStatus { get; set; }

        /// <summary>
        /// 发票类型
        /// </summary>
        public int InvoiceType { get; set; }

        /// <summary>
        /// 是否内部结算
        /// </summary>
        public bool IsInner { get; set; }

        /// <summary>
        /// ETC出口订单号
        /// </summary>
        public string EtcExitOrderNo { get; set; }
    }
}
