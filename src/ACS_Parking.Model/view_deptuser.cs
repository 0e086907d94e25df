using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 单位用户视图（单位车辆关联单位）
    /// </summary>
    [Serializable]
    public class view_deptuser
    {
        /// <summary>
        /// 单位车辆编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int DeptId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string DeptName { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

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
