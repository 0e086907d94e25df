using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 单位车辆信息
    /// </summary>
    [Serializable]
    public class tc_deptcarinfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public int DeptId { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }
    }
}
