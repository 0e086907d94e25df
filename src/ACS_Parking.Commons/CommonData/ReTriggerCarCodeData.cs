namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 二次触发数据（JSON）：给已存在的触发记录更换车牌后重新进出场
    /// </summary>
    public class ReTriggerCarCodeData
    {
        /// <summary>
        /// 触发记录编号（tc_cartriggerrecords.Id）
        /// </summary>
        public int triggerRecordID { get; set; }

        /// <summary>
        /// 新车牌
        /// </summary>
        public string carCode { get; set; }

        /// <summary>
        /// 入口已识别到车牌时是否允许扫码进场 1：允许；0：不允许
        /// </summary>
        public int allowHasPlateNoScanCodeIn { get; set; }
    }
}
