/*
 * Checks whether a plate has any row in tc_deptcarinfo.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 单位车辆信息业务类
    /// </summary>
    public class tc_deptcarinfo
    {
        /// <summary>
        /// 车牌是否为单位车辆
        /// </summary>
        public bool IsExist_CarCode(string CarCode)
        {
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from tc_deptcarinfo where CarCode=@CarCode", BllHelper.Param("@CarCode", CarCode))) > 0;
        }
    }
}
