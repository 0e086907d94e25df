// 替身（stand-in）：苏通ETC盒子的扣费请求报文
namespace SuTongETCLib.Box.DTO.Request
{
    /// <summary>
    /// ETC扣费请求
    /// </summary>
    public class PayRequest
    {
        /// <summary>车道编号（3位）</summary>
        public string laneId { get; set; }
        /// <summary>扣费类型</summary>
        public string tType { get; set; }
        /// <summary>支付流水号</summary>
        public string paySerialNo { get; set; }
        /// <summary>扣费金额（分）</summary>
        public long transAmount { get; set; }
        /// <summary>车牌号</summary>
        public string vehplateNo { get; set; }
        /// <summary>车牌颜色代码</summary>
        public string vehplateColor { get; set; }
        /// <summary>停车时长（秒）</summary>
        public string parkTime { get; set; }
        /// <summary>进场时间 yyyyMMddHHmmss</summary>
        public string enterTime { get; set; }
        /// <summary>出场时间 yyyyMMddHHmmss</summary>
        public string leaveTime { get; set; }
        /// <summary>出场订单号</summary>
        public string exitOrderNo { get; set; }
    }
}
