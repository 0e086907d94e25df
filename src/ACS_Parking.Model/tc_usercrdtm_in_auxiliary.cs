using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 内场（辅通道）场内记录
    /// </summary>
    [Serializable]
    public class tc_usercrdtm_in_auxiliary
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int RrecordID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 第二车牌
        /// </summary>
        public string CarCode2 { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime Crdtm { get; set; }

        /// <summary>
        /// 进场通道
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 进场图片
        /// </summary>
        public string ImagePath { get; set; }
    }
}
