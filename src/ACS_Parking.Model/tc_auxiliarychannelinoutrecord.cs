using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 辅通道进出记录
    /// </summary>
    [Serializable]
    public class tc_auxiliarychannelinoutrecord
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int RecordID { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 第二车牌
        /// </summary>
        public string CarCode2 { get; set; }

        /// <summary>
        /// 通过时间
        /// </summary>
        public DateTime Crdtm { get; set; }

        /// <summary>
        /// 进出：0进场，1出场
        /// </summary>
        public int InOrOut { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }
    }
}
