/*
 * Finds the holiday entry covering today's date for a charge rule and reports its ID and step
 * through ref parameters.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Model;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 计费辅助
    /// </summary>
    public static class JiSCost
    {
        /// <summary>
        /// 查找当前时间所在的节假日（适用该收费规则或全部规则），返回是否节假日
        /// </summary>
        /// <param name="holidayList">节假日列表</param>
        /// <param name="chargeRuleID">收费规则</param>
        /// <param name="holidaysID">节假日编号，非节假日为0</param>
        /// <param name="holidayStep">节假日时段序号，非节假日为0</param>
        public static bool GetHolidayIndex(List<tc_holidayinfo> holidayList, int chargeRuleID, ref int holidaysID, ref int holidayStep)
        {
            // Reset before any check, so a false return always leaves both values at 0.
            holidaysID = 0;
            holidayStep = 0;
            if (holidayList == null || holidayList.Count == 0)
                return false;

            DateTime today = DateTime.Now.Date;
            // ChargeRuleID 0 applies to every rule. Dates are compared as whole days, so both the
            // begin day and the end day count. If ranges overlap, the first match in list order
            // wins.
            tc_holidayinfo holiday = holidayList.Find(h => (h.ChargeRuleID == chargeRuleID || h.ChargeRuleID == 0)
                && h.BeginDate.Date <= today && h.EndDate.Date >= today);
            if (holiday == null)
                return false;

            holidaysID = holiday.ID;
            holidayStep = holiday.HolidayStep;
            return true;
        }
    }
}
