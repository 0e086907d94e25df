using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 车辆标识（欠费追缴、管制车辆）
    /// </summary>
    [Serializable]
    public class tc_carin_flag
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
        /// 是否欠费车辆
        /// </summary>
        public bool IsArrearsCar { get; set; }

        /// <summary>
        /// 是否管制车辆
        /// </summary>
        public bool IsControlCar { get; set; }
    }
}
