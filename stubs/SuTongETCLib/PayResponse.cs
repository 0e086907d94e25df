// 替身（stand-in）：苏通ETC盒子的扣费应答报文
namespace SuTongETCLib.Box.DTO.Response
{
    /// <summary>
    /// ETC扣费应答
    /// </summary>
    public class PayResponse
    {
        /// <summary>是否扣费成功</summary>
        public bool isSuccess { get; set; }
        /// <summary>算法类型</summary>
        public string algorithmType { get; set; }
        /// <summary>卡余额（分）</summary>
        public long balance { get; set; }
        /// <summary>卡芯片号</summary>
        public string cardChipNo { get; set; }
        /// <summary>卡网络号</summary>
        public string cardNetNo { get; set; }
        /// <summary>卡随机数</summary>
        public string cardRnd { get; set; }
        /// <summary>卡序列号</summary>
        public string cardSerialNo { get; set; }
        /// <summary>卡类型</summary>
        public string cardType { get; set; }
        /// <summary>计费类型</summary>
        public string chargingType { get; set; }
        /// <summary>设备编号</summary>
        public string deviceNo { get; set; }
        /// <summary>设备类型</summary>
        public string deviceType { get; set; }
        /// <summary>发行方标识</summary>
        public string issuerIdentifier { get; set; }
        /// <summary>OBU编号</summary>
        public string obuId { get; set; }
        /// <summary>原始交易信息</summary>
        public string originalTransInfo { get; set; }
        /// <summary>支付类型</summary>
        public string payType { get; set; }
        /// <summary>PSAM卡号</summary>
        public string psamId { get; set; }
        /// <summary>PSAM交易序号</summary>
        public string psamSerialNo { get; set; }
        /// <summary>备注</summary>
        public string remark { get; set; }
        /// <summary>交易序号</summary>
        public string serialNumber { get; set; }
        /// <summary>TAC码</summary>
        public string tac { get; set; }
        /// <summary>终端编号</summary>
        public string terminalId { get; set; }
        /// <summary>扣费金额（分）</summary>
        public long transAmount { get; set; }
        /// <summary>扣费前余额（分）</summary>
        public long transBeforeBalance { get; set; }
        /// <summary>交易时间 yyyyMMddHHmmss</summary>
        public string transTime { get; set; }
        /// <summary>交易类型</summary>
        public string transType { get; set; }
        /// <summary>车型</summary>
        public string vehicleType { get; set; }
    }
}
