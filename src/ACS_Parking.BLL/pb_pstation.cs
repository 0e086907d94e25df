/*
 * Loads platform station rows with "select *". The caller's filter text is used verbatim, and a
 * blank filter returns all rows.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 优财平台车场信息业务类
    /// </summary>
    public class pb_pstation
    {
        /// <summary>
        /// 按条件获取优财平台车场信息列表
        /// </summary>
        public List<ACS_Parking.Model.pb_pstation> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.pb_pstation>(BllHelper.SelectSql("pb_pstation", strWhere));
        }
    }
}
