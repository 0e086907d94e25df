using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 出场记录（进出场时间与金额）
    /// </summary>
    [Serializable]
    public class tc_out_all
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
        /// 第二车牌
        /// </summary>
        public string CarCode2 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime OutTime { get; set; }

        /// <summary>
        /// 进场通道
        /// </summary>
        public int InChannelID { get; set; }

        /// <summary>
        /// 出场通道
        /// </summary>
        public int OutChannelID { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 进场GUID
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// 进场图片
        /// </summary>
        public string InImagePath { get; set; }

        /// <summary>
        /// 出场图片
        /// </summary>
        public string OutImagePath { get; set; }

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
        /// 收费方式
        /// </summary>
        public int ChargeType { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperatorID { get; set; }

        /// <summary>
        /// 停车时长
        /// </summary>
        public string StopTime { get; set; }

        /// <summary>
        /// 是否追缴记录
        /// </summary>
        public bool IsArrearsCar { get; set; }
    }
}
