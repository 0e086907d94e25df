using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 白名单车辆
    /// </summary>
    [Serializable]
    public class tc_usercarcodewhiteinfo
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
        /// 白名单类型（6-9）
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public int? isDelete { get; set; }
    }
}
