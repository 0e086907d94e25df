using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 数据字典
    /// </summary>
    [Serializable]
    public class pb_dictype
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 字典类型名称
        /// </summary>
        public string DicTypeName { get; set; }

        /// <summary>
        /// 字典项名称
        /// </summary>
        public string DicItemName { get; set; }

        /// <summary>
        /// 字典项值
        /// </summary>
        public string DicItemValue { get; set; }
    }
}
