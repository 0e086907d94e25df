/*
 * Reads station devices from pb_station: a filtered list, the preferred device of a channel, or a
 * channel's device of a given type. Each single-row lookup takes the first row of its ordering.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 票箱（岗亭设备）信息业务类
    /// </summary>
    public class pb_station
    {
        /// <summary>
        /// 按条件获取票箱列表
        /// </summary>
        public List<ACS_Parking.Model.pb_station> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.pb_station>(BllHelper.SelectSql("pb_station", strWhere));
        }

        /// <summary>
        /// 获取通道的票箱（票箱优先于ETC盒子）
        /// </summary>
        public ACS_Parking.Model.pb_station GetModelByChannelID(string ChannelID)
        {
            // (StationType='Y') is 0 for other types and 1 for 'Y', so a 'Y' device is returned
            // only when the channel has no other. Ties go to the lowest ID. A non-numeric
            // ChannelID throws while converting.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.pb_station>(
                "select * from pb_station where ChannelID=@ChannelID order by (StationType='Y'), ID limit 1",
                BllHelper.Param("@ChannelID", Convert.ToInt32(ChannelID)));
        }

        /// <summary>
        /// 获取通道指定类型的设备（如 "Y" ETC盒子）
        /// </summary>
        public ACS_Parking.Model.pb_station GetModelByChannelIDAndStationType(int ChannelID, string StationType)
        {
            // When the channel has several devices of the type, the lowest ID is returned.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.pb_station>(
                "select * from pb_station where ChannelID=@ChannelID and StationType=@StationType order by ID limit 1",
                BllHelper.Param("@ChannelID", ChannelID), BllHelper.Param("@StationType", StationType));
        }
    }
}
