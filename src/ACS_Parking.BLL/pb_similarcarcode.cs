/*
 * Loads rows of the similar plate table with "select *". The caller's filter text is used
 * verbatim, and a blank filter returns all rows.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 易误识车牌对照业务类
    /// </summary>
    public class pb_similarcarcode
    {
        /// <summary>
        /// 按条件获取易误识车牌对照列表
        /// </summary>
        public List<ACS_Parking.Model.pb_similarcarcode> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.pb_similarcarcode>(BllHelper.SelectSql("pb_similarcarcode", strWhere));
        }
    }
}
