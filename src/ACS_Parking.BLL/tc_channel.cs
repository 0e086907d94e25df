/*
 * Reads channels from tc_channel: a filtered list, one channel, or a single column by channel
 * number.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 通道信息业务类
    /// </summary>
    public class tc_channel
    {
        /// <summary>
        /// 按条件获取通道列表
        /// </summary>
        public List<ACS_Parking.Model.tc_channel> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_channel>(BllHelper.SelectSql("tc_channel", strWhere));
        }

        /// <summary>
        /// 根据通道编号获取通道
        /// </summary>
        public ACS_Parking.Model.tc_channel GetModel(int ChannelID)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_channel>("select * from tc_channel where ChannelID=@ChannelID", BllHelper.Param("@ChannelID", ChannelID));
        }

        /// <summary>
        /// 根据通道编号获取通道名称，没有时返回空字符串
        /// </summary>
        public string Get_ChannelName(int ChannelID)
        {
            // Returns "" when the query gives no value, for example when the channel does not
            // exist.
            object obj = DbHelperMySQL.GetSingle("select ChannelName from tc_channel where ChannelID=@ChannelID", BllHelper.Param("@ChannelID", ChannelID));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 根据通道编号获取进出口类型（"0"进口，"1"出口），没有时返回空字符串
        /// </summary>
        public string Get_InorOutByChannelID(int ChannelID)
        {
            // InOrOut comes back as text, so callers compare against "0" or "1". It is "" when the
            // query gives no value.
            object obj = DbHelperMySQL.GetSingle("select InOrOut from tc_channel where ChannelID=@ChannelID", BllHelper.Param("@ChannelID", ChannelID));
            return obj == null ? "" : obj.ToString();
        }
    }
}
