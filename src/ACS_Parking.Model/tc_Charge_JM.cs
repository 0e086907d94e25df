using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 减免规则
    /// </summary>
    [Serializable]
    public class tc_Charge_JM
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 减免编码
        /// </summary>
        public int JMCode { get; set; }

        /// <summary>
        /// 减免种类：6白名单，7公检法
        /// </summary>
        public int JMKind { get; set; }

        /// <summary>
        /// 减免类型
        /// </summary>
        public int JMTypeId { get; set; }

        /// <summary>
        /// 减免时长（分钟）
        /// </summary>
        public int JMTime { get; set; }

        /// <summary>
        /// 减免折扣
        /// </summary>
        public decimal JMDiscount { get; set; }
    }
}
