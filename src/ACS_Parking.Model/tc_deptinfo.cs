using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 单位信息
    /// </summary>
    [Serializable]
    public class tc_deptinfo
    {
        /// <summary>
        /// 单位编号
        /// </summary>
        public int DeptId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string DeptName { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleId { get; set; }

        /// <summary>
        /// 有效期开始日期
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 有效期结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 车位数
        /// </summary>
        public int CarNum { get; set; }
    }
}
