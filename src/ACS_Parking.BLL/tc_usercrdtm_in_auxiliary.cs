/*
 * Reads and deletes inner-lot rows in tc_usercrdtm_in_auxiliary, whose key column is spelt
 * RrecordID. The lookup returns the newest row for a plate, and deletes go by that key or by
 * plate.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 内场（辅通道）场内记录业务类
    /// </summary>
    public class tc_usercrdtm_in_auxiliary
    {
        /// <summary>
        /// 根据车牌获取最近一条内场场内记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm_in_auxiliary GetModelByCarCode(string CarCode)
        {
            // Ties on Crdtm fall back to the higher RrecordID.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_usercrdtm_in_auxiliary>(
                "select * from tc_usercrdtm_in_auxiliary where CarCode=@CarCode order by Crdtm desc, RrecordID desc limit 1", BllHelper.Param("@CarCode", CarCode));
        }

        /// <summary>
        /// 删除内场场内记录
        /// </summary>
        public bool Delete(int RrecordID)
        {
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in_auxiliary where RrecordID=@RrecordID", BllHelper.Param("@RrecordID", RrecordID)) > 0;
        }

        /// <summary>
        /// 删除车牌的全部内场场内记录
        /// </summary>
        public bool DeleteByCarCode(string CarCode)
        {
            // Clears every inner-lot row of the plate, not only the newest. Returns false when the
            // plate had none.
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in_auxiliary where CarCode=@CarCode", BllHelper.Param("@CarCode", CarCode)) > 0;
        }
    }
}
