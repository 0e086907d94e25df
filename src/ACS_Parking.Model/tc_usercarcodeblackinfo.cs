using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 黑名单车辆
    /// </summary>
    [Serializable]
    public class tc_usercarcodeblackinfo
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
        /// 黑名单原因
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public int? isDelete { get; set; }
    }
}
