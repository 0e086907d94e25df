using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 一位多车长期车转临时车切换记录
    /// </summary>
    [Serializable]
    public class tc_longusertocasualuser
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 场内车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 场内车辆进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 上一辆车车牌
        /// </summary>
        public string LastUserCarCode { get; set; }

        /// <summary>
        /// 上一辆车进场时间
        /// </summary>
        public DateTime? LastUserInTime { get; set; }

        /// <summary>
        /// 上一辆车出场时间
        /// </summary>
        public DateTime? LastUserOutTime { get; set; }

        /// <summary>
        /// 出场通道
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
        /// 操作员
        /// </summary>
        public int OperatorID { get; set; }
    }
}
