/*
 * Reads and changes trigger records (camera, card, manual open) in tc_cartriggerrecords: by Id, by
 * channel and type, or the latest per channel. Entry times written here are trimmed to whole
 * seconds.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 车辆触发记录（相机识别、刷卡、手动开闸）业务类
    /// </summary>
    public class tc_cartriggerrecords
    {
        /// <summary>
        /// 根据编号获取触发记录
        /// </summary>
        public ACS_Parking.Model.tc_cartriggerrecords GetModel(int Id)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_cartriggerrecords>("select * from tc_cartriggerrecords where Id=@Id", BllHelper.Param("@Id", Id));
        }

        /// <summary>
        /// 修改触发记录
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_cartriggerrecords model)
        {
            // Updates the row whose Id matches the model's Id.
            return DbHelperMySQL.Update(model, "tc_cartriggerrecords", "Id");
        }

        /// <summary>
        /// 删除触发记录
        /// </summary>
        public bool Delete(int Id)
        {
            // True only when a row with that Id was deleted.
            return DbHelperMySQL.ExecuteSql("delete from tc_cartriggerrecords where Id=@Id", BllHelper.Param("@Id", Id)) > 0;
        }

        /// <summary>
        /// 获取通道最近一条指定触发类型的记录（0相机识别，1刷卡，2手动开闸）
        /// </summary>
        public ACS_Parking.Model.tc_cartriggerrecords GetModelByChannelID(int ChannelID, int TriggerState)
        {
            // The latest record is the newest TriggerDate, with the higher Id breaking a tie
            // between equal dates.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_cartriggerrecords>(
                "select * from tc_cartriggerrecords where ChannelID=@ChannelID and TriggerState=@TriggerState order by TriggerDate desc, Id desc limit 1",
                BllHelper.Param("@ChannelID", ChannelID), BllHelper.Param("@TriggerState", TriggerState));
        }

        /// <summary>
        /// 删除通道上某车牌的触发记录
        /// </summary>
        public bool DeleteByChannelIDAndCarCode(string ChannelID, string CarCode)
        {
            // Deletes every matching row, not just the latest. A non-numeric ChannelID throws
            // while converting.
            return DbHelperMySQL.ExecuteSql("delete from tc_cartriggerrecords where ChannelID=@ChannelID and CarCode=@CarCode",
                BllHelper.Param("@ChannelID", Convert.ToInt32(ChannelID)), BllHelper.Param("@CarCode", CarCode)) > 0;
        }

        /// <summary>
        /// 更新触发记录关联的场内车牌和进场时间
        /// </summary>
        public bool UpdateCarCodeIn(int Id, string CarCodeIn, DateTime InTime)
        {
            // InTime is trimmed to whole seconds so it compares equal to second-precision entry
            // times elsewhere. True when the row was updated.
            return DbHelperMySQL.ExecuteSql("update tc_cartriggerrecords set CarCodeIn=@CarCodeIn, InTime=@InTime where Id=@Id",
                BllHelper.Param("@CarCodeIn", CarCodeIn), BllHelper.TimeParam("@InTime", InTime), BllHelper.Param("@Id", Id)) > 0;
        }

        /// <summary>
        /// 获取每个通道最近的一条触发记录（按通道排序）
        /// </summary>
        public List<ACS_Parking.Model.tc_cartriggerrecords> GetLastModelsOrderByChannel()
        {
            // The correlated subquery picks, for each channel, the Id of its newest record by
            // TriggerDate and then Id. The result has one row per channel that has records,
            // ordered by channel number.
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_cartriggerrecords>(
                "select t.* from tc_cartriggerrecords t where t.Id=(select x.Id from tc_cartriggerrecords x where x.ChannelID=t.ChannelID order by x.TriggerDate desc, x.Id desc limit 1) order by t.ChannelID");
        }
    }
}
