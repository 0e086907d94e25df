using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 代扣（无感支付）账户信息
    /// </summary>
    [Serializable]
    public class tc_withholdinfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 账户状态：0未开启，1开启
        /// </summary>
        public string act { get; set; }

        /// <summary>
        /// 代扣确认：0无感，1手动确认
        /// </summary>
        public string withhold_confirm { get; set; }

        /// <summary>
        /// 余额（分）
        /// </summary>
        public string balance { get; set; }

        /// <summary>
        /// 有效期截止时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 是否默认免密支付
        /// </summary>
        public bool IsNonSecretPay { get; set; }
    }
}
