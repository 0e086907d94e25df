using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 追缴时段
    /// </summary>
    [Serializable]
    public class pb_timetable
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 开始时间（HH:mm:ss）
        /// </summary>
        public string BeginTime { get; set; }

        /// <summary>
        /// 结束时间（HH:mm:ss）
        /// </summary>
        public string EndTime { get; set; }
    }
}
