/*
 * Lists, adds and deletes whitelist plates in tc_usercarcodewhiteinfo. Lists pass the caller's
 * filter through BllHelper.SelectSql, and deletes match on RecordID.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 白名单车辆业务类
    /// </summary>
    public class tc_usercarcodewhiteinfo
    {
        /// <summary>
        /// 按条件获取白名单车辆列表
        /// </summary>
        public List<ACS_Parking.Model.tc_usercarcodewhiteinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_usercarcodewhiteinfo>(BllHelper.SelectSql("tc_usercarcodewhiteinfo", strWhere));
        }

        /// <summary>
        /// 删除白名单车辆
        /// </summary>
        public bool Delete(int RecordID)
        {
            // Returns false when no row has that RecordID, so a second delete of the same record
            // reports failure.
            return DbHelperMySQL.ExecuteSql("delete from tc_usercarcodewhiteinfo where RecordID=@RecordID", BllHelper.Param("@RecordID", RecordID)) > 0;
        }

        /// <summary>
        /// 新增白名单车辆
        /// </summary>
        public bool Add(ACS_Parking.Model.tc_usercarcodewhiteinfo model)
        {
            // Success means the insert returned a key above zero.
            return DbHelperMySQL.Add(model, "tc_usercarcodewhiteinfo", "RecordID") > 0;
        }
    }
}
