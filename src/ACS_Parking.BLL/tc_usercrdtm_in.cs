/*
 * Accesses tc_usercrdtm_in, which holds cars that entered and have not left. Plate lookups return
 * the newest row by Crdtm then RecordID. Lookups with an exact entry time order by RecordID alone.
 * Updates and deletes go by RecordID. The (string, DateTime) overload of GetModelByCarCode only
 * forwards to GetModelByCarCodeAndTime.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 场内记录（车辆进场后未出场）业务类
    /// </summary>
    public class tc_usercrdtm_in
    {
        /// <summary>
        /// 修改场内记录
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_usercrdtm_in model)
        {
            return DbHelperMySQL.Update(model, "tc_usercrdtm_in", "RecordID");
        }

        /// <summary>
        /// 删除场内记录
        /// </summary>
        public bool Delete(int RecordID)
        {
            // Returns false when the RecordID no longer exists.
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in where RecordID=@RecordID", BllHelper.Param("@RecordID", RecordID)) > 0;
        }

        /// <summary>
        /// 根据车牌获取最近一条场内记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm_in GetModelByCarCode(string CarCode)
        {
            // Matches the plate in any area. If the car has rows in two areas, the one with the
            // later entry time wins.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_usercrdtm_in>(
                "select * from tc_usercrdtm_in where CarCode=@CarCode order by Crdtm desc, RecordID desc limit 1",
                BllHelper.Param("@CarCode", CarCode));
        }

        /// <summary>
        /// 根据区域编号和车牌获取最近一条场内记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm_in GetModelByCarCode(int ParkingLotID, string CarCode)
        {
            // Restricts the same newest-row lookup to one area.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_usercrdtm_in>(
                "select * from tc_usercrdtm_in where ParkingLotID=@ParkingLotID and CarCode=@CarCode order by Crdtm desc, RecordID desc limit 1",
                BllHelper.Param("@ParkingLotID", ParkingLotID), BllHelper.Param("@CarCode", CarCode));
        }

        /// <summary>
        /// 根据车牌和进场时间获取场内记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm_in GetModelByCarCode(string CarCode, DateTime Crdtm)
        {
            return GetModelByCarCodeAndTime(CarCode, Crdtm);
        }

        /// <summary>
        /// 根据车牌和进场时间获取场内记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm_in GetModelByCarCodeAndTime(string CarCode, DateTime InTime)
        {
            // The entry time must match exactly as bound by BllHelper.TimeParam. The RecordID
            // order only breaks ties between duplicate rows.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_usercrdtm_in>(
                "select * from tc_usercrdtm_in where CarCode=@CarCode and Crdtm=@Crdtm order by RecordID desc limit 1",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@Crdtm", InTime));
        }
    }
}
