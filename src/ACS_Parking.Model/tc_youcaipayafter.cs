using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 优财平台已付费或后付费信息
    /// </summary>
    [Serializable]
    public class tc_youcaipayafter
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
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }
    }
}
