using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 收费规则（免费分钟、每小时单价、每日封顶）
    /// </summary>
    [Serializable]
    public class tc_chargerule
    {
        /// <summary>
        /// 收费规则编号（<1000临时车，1001-2000免费车）
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 收费规则名称
        /// </summary>
        public string ChargeRuleName { get; set; }

        /// <summary>
        /// 收费规则描述
        /// </summary>
        public string ChargeRuleDescribe { get; set; }

        /// <summary>
        /// 收费类型编号（10003长期车，10007手机扫码）
        /// </summary>
        public int ChargeNo { get; set; }

        /// <summary>
        /// 子规则编号，0或-1为无
        /// </summary>
        public int ChildRuleID { get; set; }

        /// <summary>
        /// 是否固定车位（固定车位不更新余位）
        /// </summary>
        public bool IsFixed { get; set; }

        /// <summary>
        /// 免费分钟数
        /// </summary>
        public int FreeMinutes { get; set; }

        /// <summary>
        /// 每小时单价（不足一小时按一小时计）
        /// </summary>
        public decimal HourPrice { get; set; }

        /// <summary>
        /// 每日封顶金额，0为不封顶
        /// </summary>
        public decimal DayMaxMoney { get; set; }
    }
}
