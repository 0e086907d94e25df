/*
 * Reads one value from the dictionary table by type name and item name, returning an empty string
 * when the query gives no value.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 数据字典业务类
    /// </summary>
    public class pb_dictype
    {
        /// <summary>
        /// 获取字典项的值，没有时返回空字符串
        /// </summary>
        /// <param name="DicTypeName">字典类型名称</param>
        /// <param name="DicItemName">字典项名称</param>
        public string Get_DicItemValue(string DicTypeName, string DicItemName)
        {
            // When several rows match, the one with the lowest ID is used. A null result from
            // GetSingle becomes "".
            object obj = DbHelperMySQL.GetSingle("select DicItemValue from pb_dictype where DicTypeName=@DicTypeName and DicItemName=@DicItemName order by ID limit 1",
                BllHelper.Param("@DicTypeName", DicTypeName), BllHelper.Param("@DicItemName", DicItemName));
            return obj == null ? "" : obj.ToString();
        }
    }
}
