using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 车辆进出记录（每次通过一条）
    /// </summary>
    [Serializable]
    public class tc_usercrdtm
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int RecordID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 第二车牌
        /// </summary>
        public string CarCode2 { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 通过时间
        /// </summary>
        public DateTime Crdtm { get; set; }

        /// <summary>
        /// 进出：0进场，1出场
        /// </summary>
        public int InOrOut { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 收费规则编号
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 进场GUID
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// 车辆类型
        /// </summary>
        public int Vehicle_Type { get; set; }

        /// <summary>
        /// 车身颜色
        /// </summary>
        public string Vehicle_Color { get; set; }

        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string Plate_Color { get; set; }

        /// <summary>
        /// 车辆品牌
        /// </summary>
        public string CarBrand { get; set; }

        /// <summary>
        /// 识别可信度
        /// </summary>
        public string Reliability { get; set; }
    }
}
