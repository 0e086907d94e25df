/*
 * Keeps exit exception records in tc_usercrdtm_out. Add builds a model from its arguments and
 * inserts it. The two delete methods remove rows of one channel and plate, matched either by exit
 * time or by the entry time of the stay.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 出场异常记录（出口未放行车辆，收费确认后删除）业务类
    /// </summary>
    public class tc_usercrdtm_out
    {
        /// <summary>
        /// 添加出场异常记录
        /// </summary>
        public bool Add(int ChannelID, string CarCode, string ImagePath, int ChargeRuleID, DateTime InTime, DateTime OutTime, decimal PaidAmount, int OperatorID)
        {
            ACS_Parking.Model.tc_usercrdtm_out model = new ACS_Parking.Model.tc_usercrdtm_out
            {
                ChannelID = ChannelID,
                CarCode = CarCode,
                ImagePath = ImagePath,
                ChargeRuleID = ChargeRuleID,
                InTime = InTime,
                OutTime = OutTime,
                PaidAmount = PaidAmount,
                OperatorID = OperatorID
            };
            return DbHelperMySQL.Add(model, "tc_usercrdtm_out", "RecordID") > 0;
        }

        /// <summary>
        /// 删除通道上某车牌在某出场时间的异常记录
        /// </summary>
        public bool DeleteByOutCrdtm(int ChannelID, string CarCode, DateTime OutTime)
        {
            // Matches OutTime exactly through BllHelper.TimeParam, so only the record written for
            // that exit event goes. Returns true if at least one row was removed.
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_out where ChannelID=@ChannelID and CarCode=@CarCode and OutTime=@OutTime",
                BllHelper.Param("@ChannelID", ChannelID), BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@OutTime", OutTime)) > 0;
        }

        /// <summary>
        /// 删除通道上某车牌本次停车（进场时间）的异常记录
        /// </summary>
        public bool DeleteByChannelID(int ChannelID, string CarCode, DateTime InTime)
        {
            // Matches by InTime, so every exception row of the same stay at this channel is
            // removed. For example, failed exits at 10:00 and 10:05 after an 08:00 entry both go.
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_out where ChannelID=@ChannelID and CarCode=@CarCode and InTime=@InTime",
                BllHelper.Param("@ChannelID", ChannelID), BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@InTime", InTime)) > 0;
        }
    }
}
