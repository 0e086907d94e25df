using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 黑名单车辆业务类
    /// </summary>
    public class tc_usercarcodeblackinfo
    {
        /// <summary>
        /// 按条件获取黑名单车辆列表
        /// </summary>
        public List<ACS_Parking.Model.tc_usercarcodeblackinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_usercarcodeblackinfo>(BllHelper.SelectSql("tc_usercarcodeblackinfo", strWhere));
        }
    }
}
