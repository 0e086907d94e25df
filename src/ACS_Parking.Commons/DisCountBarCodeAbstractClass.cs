using System;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 优惠（减免）券基类：出场收费保存后保存减免记录
    /// </summary>
    public abstract class DisCountBarCodeAbstractClass
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 出场通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 保存减免记录
        /// </summary>
        /// <param name="operatorDate">收费时间</param>
        /// <param name="chargeRecordID">收费记录编号</param>
        /// <param name="operatorID">操作员编号，0为当前操作员</param>
        public abstract bool SaveJMRecord(DateTime operatorDate, long chargeRecordID, int operatorID);
    }
}
