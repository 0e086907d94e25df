/*
 * Keeps the queue of temporary cars waiting at an entrance in tc_tempcarwaitinfo. Rows are added
 * or updated by ID. They are read per channel or per parking lot as the oldest by EventDt then ID,
 * overwritten per channel, and removed by plate once the car has passed. Values are bound as
 * parameters, and UpdateByChannelID and DeleteByCarCode return true only when at least one row
 * changed.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 临时车待放行信息（车位已满时排队）业务类
    /// </summary>
    public class tc_tempcarwaitinfo
    {
        /// <summary>
        /// 按条件获取待放行列表
        /// </summary>
        public List<ACS_Parking.Model.tc_tempcarwaitinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_tempcarwaitinfo>(BllHelper.SelectSql("tc_tempcarwaitinfo", strWhere));
        }

        /// <summary>
        /// 新增待放行记录，返回编号
        /// </summary>
        public int Add(ACS_Parking.Model.tc_tempcarwaitinfo model)
        {
            return DbHelperMySQL.Add(model, "tc_tempcarwaitinfo", "ID");
        }

        /// <summary>
        /// 修改待放行记录
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_tempcarwaitinfo model)
        {
            return DbHelperMySQL.Update(model, "tc_tempcarwaitinfo", "ID");
        }

        /// <summary>
        /// 获取通道的待放行记录
        /// </summary>
        public ACS_Parking.Model.tc_tempcarwaitinfo GetModelByChannelID(int ChannelID)
        {
            // Ascending EventDt then ID picks the earliest waiting row of the channel. MySQL sorts
            // null first in ascending order, so a row with no EventDt comes back ahead of dated
            // ones.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_tempcarwaitinfo>(
                "select * from tc_tempcarwaitinfo where ChannelID=@ChannelID order by EventDt, ID limit 1", BllHelper.Param("@ChannelID", ChannelID));
        }

        /// <summary>
        /// 按通道修改待放行记录（车牌、识别时间、获取时间、区域）
        /// </summary>
        public bool UpdateByChannelID(ACS_Parking.Model.tc_tempcarwaitinfo model)
        {
            // Matches on ChannelID rather than ID, so every waiting row of that channel takes the
            // new plate, times and area. A channel with no row gives false, and no row is
            // inserted.
            return DbHelperMySQL.ExecuteSql(
                "update tc_tempcarwaitinfo set CarCode=@CarCode, EventDt=@EventDt, GetDt=@GetDt, ParkingLotID=@ParkingLotID where ChannelID=@ChannelID",
                BllHelper.Param("@CarCode", model.CarCode), BllHelper.Param("@EventDt", model.EventDt), BllHelper.Param("@GetDt", model.GetDt),
                BllHelper.Param("@ParkingLotID", model.ParkingLotID), BllHelper.Param("@ChannelID", model.ChannelID)) > 0;
        }

        /// <summary>
        /// 车辆放行后删除其在识别时间及之前的待放行记录
        /// </summary>
        public bool DeleteByCarCode(string CarCode, DateTime EventDt)
        {
            // Removes the plate's rows recognised at or before EventDt, plus those with no
            // EventDt. A later row for the same plate stays queued: with EventDt 10:00 passed, a
            // row dated 10:05 remains.
            return DbHelperMySQL.ExecuteSql("delete from tc_tempcarwaitinfo where CarCode=@CarCode and (EventDt is null or EventDt<=@EventDt)",
                BllHelper.Param("@CarCode", CarCode), BllHelper.Param("@EventDt", EventDt)) > 0;
        }

        /// <summary>
        /// 获取区域内最早等待的待放行车辆
        /// </summary>
        public ACS_Parking.Model.tc_tempcarwaitinfo GetFirstCarWaiInfo(int ParkingLotID)
        {
            // Uses the same oldest-first order as GetModelByChannelID but across the whole parking
            // lot, so the earliest waiting car on any channel of that lot is returned.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_tempcarwaitinfo>(
                "select * from tc_tempcarwaitinfo where ParkingLotID=@ParkingLotID order by EventDt, ID limit 1", BllHelper.Param("@ParkingLotID", ParkingLotID));
        }
    }
}
