/*
 * Finds the department user for a plate in view_deptuser. If several rows share the plate, the one
 * with the lowest ID is returned.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 单位用户视图业务类
    /// </summary>
    public class view_deptuser
    {
        /// <summary>
        /// 根据车牌获取单位用户
        /// </summary>
        public ACS_Parking.Model.view_deptuser GetModelByCarCode(string CarCode)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.view_deptuser>("select * from view_deptuser where CarCode=@CarCode order by ID limit 1", BllHelper.Param("@CarCode", CarCode));
        }
    }
}
