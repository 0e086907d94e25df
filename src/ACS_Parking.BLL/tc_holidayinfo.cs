/*
 * Loads holiday rows with "select *". The caller's filter text is used verbatim, and a blank
 * filter returns all rows.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 节假日信息业务类
    /// </summary>
    public class tc_holidayinfo
    {
        /// <summary>
        /// 按条件获取节假日信息列表
        /// </summary>
        public List<ACS_Parking.Model.tc_holidayinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_holidayinfo>(BllHelper.SelectSql("tc_holidayinfo", strWhere));
        }
    }
}
