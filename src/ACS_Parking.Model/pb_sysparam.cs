using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 系统参数
    /// </summary>
    [Serializable]
    public class pb_sysparam
    {
        /// <summary>
        /// 参数编号（35：无牌车进场是否更新余位）
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string ParamName { get; set; }

        /// <summary>
        /// 整型参数值
        /// </summary>
        public int? IntParam { get; set; }
    }
}
