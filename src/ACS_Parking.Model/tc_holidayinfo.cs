using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 节假日信息
    /// </summary>
    [Serializable]
    public class tc_holidayinfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 节假日名称
        /// </summary>
        public string HolidayName { get; set; }

        /// <summary>
        /// 适用收费规则，0为全部
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 节假日时段序号
        /// </summary>
        public int HolidayStep { get; set; }
    }
}
