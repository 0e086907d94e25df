namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 入场下发的允许/禁止类型
    /// </summary>
    public enum TriggerCarCodeInType
    {
        /// <summary>
        /// 允许进场
        /// </summary>
        Allow = 0,
        /// <summary>
        /// 黑名单车辆
        /// </summary>
        BlackCarCode = 1,
        /// <summary>
        /// 车位已满
        /// </summary>
        FullComeIn = 2,
        /// <summary>
        /// 临时车禁止进场
        /// </summary>
        TempUser = 3,
        /// <summary>
        /// 长期车已过期
        /// </summary>
        ExpiredUser = 4,
        /// <summary>
        /// 一位多车，场内已有同一长期账户的车辆
        /// </summary>
        InnerCarCode = 5,
        /// <summary>
        /// 无牌车禁止进场
        /// </summary>
        NoCarCodeUser = 6,
        /// <summary>
        /// 已存在场内记录、接口或通道管制禁止进场
        /// </summary>
        ExistsInCarCode = 7,
        /// <summary>
        /// 内场：未找到外场的场内记录
        /// </summary>
        NoComeIn = 8,
        /// <summary>
        /// 内场已有该用户的长期车
        /// </summary>
        AuxiliaryLongUser = 9
    }

    /// <summary>
    /// 出场时发送给客户端（机器人）的道闸状态
    /// </summary>
    public enum GateStatusType
    {
        /// <summary>
        /// 已放行（收费确认，开闸后落闸）
        /// </summary>
        Closed = 0,
        /// <summary>
        /// 未放行，等待缴费
        /// </summary>
        Unclose = 1,
        /// <summary>
        /// 禁止通行（通道管制等）
        /// </summary>
        禁止通行 = 2
    }

    /// <summary>
    /// 出场缴费类型
    /// </summary>
    public enum CarChargeType
    {
        /// <summary>
        /// 缴费放行
        /// </summary>
        Fee = 0,
        /// <summary>
        /// 免费放行
        /// </summary>
        Free = 1,
        /// <summary>
        /// 部分预缴后再次开闸
        /// </summary>
        PartPayReopen = 2,
        /// <summary>
        /// 其它（通道管制等）
        /// </summary>
        其它 = 3
    }
}
