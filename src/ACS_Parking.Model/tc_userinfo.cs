using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 长期用户信息
    /// </summary>
    [Serializable]
    public class tc_userinfo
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
        /// 用户姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 有效期开始日期
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 有效期结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 储值余额
        /// </summary>
        public decimal Balance { get; set; }

        /// <summary>
        /// 卡片类型：1远距离卡
        /// </summary>
        public int CardType { get; set; }

        /// <summary>
        /// 车位数（一位多车）
        /// </summary>
        public int CarNum { get; set; }
    }
}
