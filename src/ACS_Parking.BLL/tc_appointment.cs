/*
 * Checks whether a plate has an appointment covering a given time.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 预约信息业务类
    /// </summary>
    public class tc_appointment
    {
        /// <summary>
        /// 车牌在指定时间是否有有效预约
        /// </summary>
        public bool IsValidByCarCode(string CarCode, DateTime time)
        {
            // Both ends are inclusive. The time is sent with full precision, not trimmed to
            // seconds.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from tc_appointment where CarCode=@CarCode and BeginTime<=@t and EndTime>=@t",
                BllHelper.Param("@CarCode", CarCode), BllHelper.Param("@t", time))) > 0;
        }
    }
}
