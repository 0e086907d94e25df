using System;

namespace PakingVideo_ParkingCharge
{
    /// <summary>
    /// 收费业务扩展信息：保存收费记录时写入的来源、终端、发票等信息，保存后带回收费记录编号
    /// </summary>
    [Serializable]
    public class ChargeClassModelEx
    {
        /// <summary>
        /// 收费记录编号（tc_chargerecordinfo.RecordID，保存收费记录后赋值）
        /// </summary>
        public int BusinessId { get; set; }

        /// <summary>
        /// 收费来源（0现场收费，1储值扣费，4内部结算，101优财，200免密支付，6003 ETC ...）
        /// </summary>
        public string ChargeSource { get; set; } = "0";

        /// <summary>
        /// 收费终端（岗亭）编号
        /// </summary>
        public int DeviceId { get; set; }

        /// <summary>
        /// 发票状态
        /// </summary>
        public int InvoiceStatus { get; set; }

        /// <summary>
        /// 发票类型
        /// </summary>
        public int InvoiceType { get; set; }

        /// <summary>
        /// 是否内部结算（如未找零抵扣）
        /// </summary>
        public bool IsInner { get; set; }

        /// <summary>
        /// 是否需要重新开票
        /// </summary>
        public bool IsNeedReInvoice { get; set; }

        /// <summary>
        /// ETC出口交易订单号
        /// </summary>
        public string etcExitOrderNo { get; set; } = "";
    }
}
