/*
 * Reads channel control periods and decides whether a car may pass a channel at a given time. A
 * control row applies when its channel matches and its daily period covers the time. When any row
 * applies, only a car whose charge rule matches one of the applying rows may pass.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 通道管制信息业务类
    /// </summary>
    public class tc_channelcontrol
    {
        /// <summary>
        /// 按条件获取通道管制列表
        /// </summary>
        public List<ACS_Parking.Model.tc_channelcontrol> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_channelcontrol>(BllHelper.SelectSql("tc_channelcontrol", strWhere));
        }

        /// <summary>
        /// 通道管制判断：该通道在当前时间有管制时，只有管制允许的收费规则可以通行
        /// </summary>
        /// <param name="ChannelID">通道编号</param>
        /// <param name="ChargeRuleID">车辆收费规则</param>
        /// <param name="JudgeTime">判断时间</param>
        /// <param name="IsLongUser">是否长期车</param>
        /// <param name="ChannelcontrolList">通道管制列表（缓存）</param>
        /// <returns>true：允许开闸；false：通道管制</returns>
        public bool Judge_ChannleCutUserIsGate(int ChannelID, int ChargeRuleID, string JudgeTime, bool IsLongUser, List<ACS_Parking.Model.tc_channelcontrol> ChannelcontrolList)
        {
            // A null or empty list means no control, so the gate may open.
            if (ChannelcontrolList == null || ChannelcontrolList.Count == 0)
                return true;

            DateTime time;
            // Text that cannot be parsed falls back to the current time. Only the time of day is
            // used.
            if (!DateTime.TryParse(JudgeTime, out time))
                time = DateTime.Now;
            TimeSpan now = time.TimeOfDay;

            bool hasControl = false;
            // For example, channel 3 is controlled 08:00–18:00 for rule 2. At 10:00 rule 2 passes
            // and rule 1 is refused and logged, while at 20:00 any rule passes. IsLongUser only
            // changes the log text.
            foreach (ACS_Parking.Model.tc_channelcontrol item in ChannelcontrolList)
            {
                if (item.ChannelID != ChannelID || !InTimeRange(item.BeginTime, item.EndTime, now))
                    continue;
                hasControl = true;
                if (item.ChargeRuleID == ChargeRuleID)
                    return true;
            }
            if (hasControl)
                Util.LogFile.WriteLogMessage("通道管制：通道" + ChannelID + "当前时间不允许收费规则" + ChargeRuleID + (IsLongUser ? "的长期车" : "的临时车") + "通行");
            return !hasControl;
        }

        /// <summary>
        /// 时间是否在管制时段内（未设置为全天，结束早于开始为跨零点）
        /// </summary>
        private static bool InTimeRange(string BeginTime, string EndTime, TimeSpan now)
        {
            // A begin that cannot be parsed becomes 00:00 and an end that cannot be parsed becomes
            // 23:59:59, so an unset period covers the day. When begin is later than end, as in
            // 20:00–06:00, the period crosses midnight and matches from 20:00 on or up to 06:00.
            TimeSpan begin, end;
            if (!TimeSpan.TryParse(BeginTime, out begin)) begin = TimeSpan.Zero;
            if (!TimeSpan.TryParse(EndTime, out end)) end = new TimeSpan(23, 59, 59);
            if (begin <= end)
                return now >= begin && now <= end;
            return now >= begin || now <= end;
        }
    }
}
