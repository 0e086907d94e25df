using System;

namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 客户端要求某通道条屏显示的收费信息
    /// </summary>
    public class LedInfoData
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public string carCode { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int channelID { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime inTime { get; set; }

        /// <summary>
        /// 当前（出场）时间
        /// </summary>
        public DateTime currentTime { get; set; }

        /// <summary>
        /// 收费金额
        /// </summary>
        public decimal chargeMoney { get; set; }

        /// <summary>
        /// 停车时长
        /// </summary>
        public string stopTime { get; set; }

        /// <summary>
        /// 是否长期车
        /// </summary>
        public bool isLongUser { get; set; }

        /// <summary>
        /// 是否已缴费
        /// </summary>
        public bool isChargeAfter { get; set; }
    }
}
