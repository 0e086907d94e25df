/*
 * Loads display rows with "select *". The caller's filter text is used verbatim, and a blank
 * filter returns all rows.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 显示屏信息业务类
    /// </summary>
    public class tc_ledinfo
    {
        /// <summary>
        /// 按条件获取显示屏信息列表
        /// </summary>
        public List<ACS_Parking.Model.tc_ledinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_ledinfo>(BllHelper.SelectSql("tc_ledinfo", strWhere));
        }
    }
}
