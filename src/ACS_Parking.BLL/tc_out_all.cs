/*
 * Reads the latest exit record matching a filter and updates an exit record by RecordID.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 出场记录（进出场时间与金额）业务类
    /// </summary>
    public class tc_out_all
    {
        /// <summary>
        /// 按条件获取最近一条出场记录
        /// </summary>
        public ACS_Parking.Model.tc_out_all GetModelByWhere(string strWhere)
        {
            // The order and limit clause is appended after the filter, so the filter must not
            // carry its own. The row with the highest RecordID is returned.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_out_all>(BllHelper.SelectSql("tc_out_all", strWhere) + " order by RecordID desc limit 1");
        }

        /// <summary>
        /// 修改出场记录
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_out_all model)
        {
            return DbHelperMySQL.Update(model, "tc_out_all", "RecordID");
        }
    }
}
