using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 减免记录
    /// </summary>
    [Serializable]
    public class tc_Charge_JMRecord
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public int UserTypeId { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int DeviceSysID { get; set; }

        /// <summary>
        /// 减免类型
        /// </summary>
        public int JMTypeId { get; set; }

        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal JMMoney { get; set; }

        /// <summary>
        /// 减免时长
        /// </summary>
        public int JMTime { get; set; }

        /// <summary>
        /// 减免折扣
        /// </summary>
        public decimal JMDiscount { get; set; }

        /// <summary>
        /// 减免编码
        /// </summary>
        public string JMCodes { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperatorDate { get; set; }
    }
}
