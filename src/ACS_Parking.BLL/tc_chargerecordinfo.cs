/*
 * Loads charge records with an optional filter and updates a charge record by its RecordID.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 收费记录业务类
    /// </summary>
    public class tc_chargerecordinfo
    {
        /// <summary>
        /// 按条件获取收费记录列表
        /// </summary>
        public List<ACS_Parking.Model.tc_chargerecordinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_chargerecordinfo>(BllHelper.SelectSql("tc_chargerecordinfo", strWhere));
        }

        /// <summary>
        /// 修改收费记录
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_chargerecordinfo model)
        {
            // Updates the row whose RecordID matches the model's RecordID.
            return DbHelperMySQL.Update(model, "tc_chargerecordinfo", "RecordID");
        }
    }
}
