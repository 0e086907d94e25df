/*
 * Reads one system parameter row from pb_sysparam by its ID.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 系统参数业务类（表 pb_sysparam）
    /// </summary>
    public class pb_sysParam
    {
        /// <summary>
        /// 根据参数编号获取系统参数
        /// </summary>
        public ACS_Parking.Model.pb_sysparam GetModel(int ID)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.pb_sysparam>("select * from pb_sysparam where ID=@ID", BllHelper.Param("@ID", ID));
        }
    }
}
