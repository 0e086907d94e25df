using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 临时车待放行信息（车位已满时排队）
    /// </summary>
    [Serializable]
    public class tc_tempcarwaitinfo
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
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 识别时间
        /// </summary>
        public DateTime? EventDt { get; set; }

        /// <summary>
        /// 获取放行时间
        /// </summary>
        public DateTime? GetDt { get; set; }

        /// <summary>
        /// 最后放行时间
        /// </summary>
        public DateTime? LastOpenDt { get; set; }
    }
}
