/*
 * Looks up long-term users and unit users by plate to decide whether an expiry reminder is due,
 * and formats a parking duration as Chinese text. Both reminder methods compare against
 * ConfigInfo.LongUserValidReminder, which ModelInfo.LongUserValidReminder also reads and writes.
 */
using System;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 公共业务方法：长期用户有效期提醒、停车时长
    /// </summary>
    public static class PublicClass
    {
        /// <summary>
        /// 长期用户有效期提醒：按车牌查长期用户，取有效期剩余天数
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="remainingDays">有效期剩余天数（过期为-1）</param>
        /// <returns>剩余天数在提醒天数（ConfigInfo.LongUserValidReminder）以内时返回true，需要语音提醒</returns>
        public static bool GetLongUserInfor(string carCode, ref int remainingDays)
        {
            try
            {
                tc_userinfo user = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
                // remainingDays is only assigned after a user is found; with no match, or on an
                // exception, the caller's value is left as it was passed in.
                if (user == null)
                    return false;

                remainingDays = ValidationGateClass.GetLongUserInfor(user, null);
                // With the default threshold of 7, 3 days left returns true, while 8 days returns
                // false and -1 (expired) returns false.
                return remainingDays >= 0 && remainingDays <= ConfigInfo.LongUserValidReminder;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("获取长期用户有效期信息异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 单位用户有效期提醒：按车牌查单位用户，取单位有效期剩余天数
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="remainingDays">有效期剩余天数（过期为-1）</param>
        /// <returns>剩余天数在提醒天数以内时返回true</returns>
        public static bool GetDeptLongUserInfor(string carCode, ref int remainingDays)
        {
            try
            {
                view_deptuser dept = new ACS_Parking.BLL.view_deptuser().GetModelByCarCode(carCode);
                if (dept == null)
                    return false;

                // The unit record goes in the second argument and null in the first, the reverse
                // of the long-term user call above.
                remainingDays = ValidationGateClass.GetLongUserInfor(null, dept);
                return remainingDays >= 0 && remainingDays <= ConfigInfo.LongUserValidReminder;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("获取单位用户有效期信息异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 停车时长文字，如“1天2小时5分”“1小时5分”，不足1分钟为“N秒”，无时长为“0秒”
        /// </summary>
        /// <param name="outTime">出场时间</param>
        /// <param name="inTime">进场时间</param>
        public static string Get_StopTime(DateTime outTime, DateTime inTime)
        {
            TimeSpan ts = outTime - inTime;
            // A negative span, where outTime is earlier than inTime, also lands here and gives 0秒.
            if (ts.TotalSeconds < 1)
                return "0秒";
            if (ts.TotalMinutes < 1)
                return ts.Seconds + "秒";

            string stopTime = string.Empty;
            // Zero parts are left out, and seconds are dropped once a full minute has passed: 1
            // hour 5 minutes 30 seconds gives 1小时5分, and exactly one day gives 1天.
            if (ts.Days > 0)
                stopTime += ts.Days + "天";
            if (ts.Hours > 0)
                stopTime += ts.Hours + "小时";
            if (ts.Minutes > 0)
                stopTime += ts.Minutes + "分";
            return stopTime;
        }
    }
}
