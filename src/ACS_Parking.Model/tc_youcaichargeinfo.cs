using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 优财平台收费信息
    /// </summary>
    [Serializable]
    public class tc_youcaichargeinfo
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

        /// <summary>
        /// 收费金额
        /// </summary>
        public decimal ChargeMoney { get; set; }
    }
}
