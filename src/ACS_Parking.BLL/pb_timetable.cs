/*
 * Checks whether a time of day falls inside any period in pb_timetable, comparing only the time
 * part and allowing periods that cross midnight.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 追缴时段业务类
    /// </summary>
    public class pb_timetable
    {
        /// <summary>
        /// 时间是否在某个追缴时段内（结束早于开始的时段跨零点）
        /// </summary>
        public bool IsBelongPursueTime(DateTime time)
        {
            // Two cases. A normal period matches between its ends, inclusive. A period whose begin
            // is later than its end matches from begin onward or up to end, so 22:00–06:00 matches
            // 23:30 and 05:00 but not 12:00.
            string sql = "select count(*) from pb_timetable where "
                + "(cast(BeginTime as time)<=cast(EndTime as time) and @t between cast(BeginTime as time) and cast(EndTime as time)) "
                + "or (cast(BeginTime as time)>cast(EndTime as time) and (@t>=cast(BeginTime as time) or @t<=cast(EndTime as time)))";
            return Convert.ToInt32(DbHelperMySQL.GetSingle(sql, BllHelper.Param("@t", time.TimeOfDay))) > 0;
        }
    }
}
