using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 预约信息
    /// </summary>
    [Serializable]
    public class tc_appointment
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
        /// 预约开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 预约结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
