using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 车辆触发记录扩展信息（tc_cartriggerrecords.ExtendJson 的JSON对象）
    /// </summary>
    [Serializable]
    public class tc_cartriggerrecords_ExtendJsonObject
    {
        /// <summary>
        /// 车辆品牌
        /// </summary>
        public string CarBrand { get; set; }

        /// <summary>
        /// 特征码
        /// </summary>
        public string FeaturesCode { get; set; }

        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string Plate_Color { get; set; }

        /// <summary>
        /// 车身颜色
        /// </summary>
        public string Vehicle_Color { get; set; }

        /// <summary>
        /// 车辆类型
        /// </summary>
        public int? Vehicle_Type { get; set; }

        /// <summary>
        /// 识别可信度
        /// </summary>
        public string Reliability { get; set; }
    }
}
