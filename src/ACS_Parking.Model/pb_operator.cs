using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 操作员信息
    /// </summary>
    [Serializable]
    public class pb_operator
    {
        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperatorID { get; set; }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string OperatorName { get; set; }
    }
}
