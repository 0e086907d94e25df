using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// ETC支付记录
    /// </summary>
    [Serializable]
    public class tc_etcpay
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime addTime { get; set; }

        /// <summary>
        /// 算法类型
        /// </summary>
        public string algorithmType { get; set; }

        /// <summary>
        /// 交易后余额
        /// </summary>
        public string balance { get; set; }

        /// <summary>
        /// 卡芯片号
        /// </summary>
        public string cardChipNo { get; set; }

        /// <summary>
        /// 卡网络编号
        /// </summary>
        public string cardNetNo { get; set; }

        /// <summary>
        /// 卡随机数
        /// </summary>
        public string cardRnd { get; set; }

        /// <summary>
        /// 卡序列号
        /// </summary>
        public string cardSerialNo { get; set; }

        /// <summary>
        /// 卡类型
        /// </summary>
        public string cardType { get; set; }

        /// <summary>
        /// 收费记录编号
        /// </summary>
        public int chargeRecordId { get; set; }

        /// <summary>
        /// 计费类型
        /// </summary>
        public string chargingType { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string deviceNo { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string deviceType { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public string enterTime { get; set; }

        /// <summary>
        /// 出口订单号
        /// </summary>
        public string exitOrderNo { get; set; }

        /// <summary>
        /// 发行方标识
        /// </summary>
        public string issuerIdentifier { get; set; }

        /// <summary>
        /// OBU编号
        /// </summary>
        public string obuId { get; set; }

        /// <summary>
        /// 原始交易信息
        /// </summary>
        public string originalTransInfo { get; set; }

        /// <summary>
        /// 停车时长
        /// </summary>
        public string parkTime { get; set; }

        /// <summary>
        /// 支付流水号
        /// </summary>
        public string paySerialNo { get; set; }

        /// <summary>
        /// 支付类型
        /// </summary>
        public string payType { get; set; }

        /// <summary>
        /// PSAM编号
        /// </summary>
        public string psamId { get; set; }

        /// <summary>
        /// PSAM流水号
        /// </summary>
        public string psamSerialNo { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 交易序号
        /// </summary>
        public string serialNumber { get; set; }

        /// <summary>
        /// TAC码
        /// </summary>
        public string tac { get; set; }

        /// <summary>
        /// 终端编号
        /// </summary>
        public string terminalId { get; set; }

        /// <summary>
        /// 交易金额（分）
        /// </summary>
        public string transAmount { get; set; }

        /// <summary>
        /// 交易前余额
        /// </summary>
        public string transBeforeBalance { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string transTime { get; set; }

        /// <summary>
        /// 交易类型
        /// </summary>
        public string transType { get; set; }

        /// <summary>
        /// 车型
        /// </summary>
        public string vehicleType { get; set; }

        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string vehplateColor { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string vehplateNo { get; set; }
    }
}
