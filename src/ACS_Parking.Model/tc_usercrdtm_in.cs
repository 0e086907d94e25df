using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 场内记录（车辆进场后未出场）
    /// </summary>
    [Serializable]
    public class tc_usercrdtm_in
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
        /// 用户姓名
        /// </summary>
        public string UserName { get; set; }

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
        /// 进场GUID
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// 进场图片
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 接口扩展信息
        /// </summary>
        public string InterfaceEx { get; set; }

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
        /// 特征码
        /// </summary>
        public string FeaturesCode { get; set; }

        /// <summary>
        /// 车辆品牌
        /// </summary>
        public string CarBrand { get; set; }
    }
}
