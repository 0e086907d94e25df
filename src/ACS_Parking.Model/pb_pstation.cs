using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 优财平台车场信息
    /// </summary>
    [Serializable]
    public class pb_pstation
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 车场编号
        /// </summary>
        public string PStationNo { get; set; }

        /// <summary>
        /// 车场名称
        /// </summary>
        public string PStationName { get; set; }
    }
}
