using System;

namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 欠费（追缴）记录，由欠费服务器查询返回
    /// </summary>
    public class ArrearData
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public string carCode { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime inTime { get; set; }

        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime outTime { get; set; }

        /// <summary>
        /// 欠费金额（元）
        /// </summary>
        public decimal arrearsAmount { get; set; }
    }
}
